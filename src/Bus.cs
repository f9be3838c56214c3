/*
 * Bus obstacle. While _move is set and the bus is within 50 ahead of the player, a Bus_R or Bus_L
 * object eases its local position toward x 8 or -8, z -9. Hitting the player costs 200 life and
 * starts a reset if life remains. Hitting an AI car sets its Boom_tag, adds its Oil_Make to player
 * life and sets zha by Level.
 */
using UnityEngine; 

public class Bus : MonoBehaviour { 

	public bool _move=false;

	void Update(){
		if (Player.gameState != Constant.State_Normal) {
			return;
		}
		if (transform.name == "Bus_R") {
			if (_move){
				if (transform.position.z-Player.player_car.transform.position.z<50){
					transform.localPosition=Vector3.Lerp(transform.localPosition,new Vector3(8,0,-9),Time.deltaTime*3);
				}
			}
		}else if (transform.name == "Bus_L") {
			if (_move){
				if (transform.position.z-Player.player_car.transform.position.z<50){
					transform.localPosition=Vector3.Lerp(transform.localPosition,new Vector3(-8,0,-9),Time.deltaTime*3);
				}
			}
		}
	} 

	void OnCollisionEnter(Collision other) { 
		if (Player.gameState != Constant.State_Normal) {
			return;
		}
		if (other.transform.root.tag == "Player"){
			PlayerLife.life-=200;
			if (PlayerLife.life>0){
				Player.player_car.rigidbody.velocity=Vector3.zero;
				Player.gameState = Constant.State_Reset;
			}
		}

		if (other.transform.root.tag == "AI"){
			other.transform.root.transform.GetComponent<AI>().Boom_tag = true;
			PlayerLife.life += other.transform.root.transform.GetComponent<AI>().Oil_Make;
			if (other.transform.root.transform.GetComponent<AI>().Level<6){
				other.transform.root.transform.GetComponent<AI>().zha = 1;
			}else if (other.transform.root.transform.GetComponent<AI>().Level >6){
				other.transform.root.transform.GetComponent<AI>().zha = 2;
			}
		}
	} 
}
