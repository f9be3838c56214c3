using UnityEngine;

/// <summary>
/// The player car. In normal play it drives along +z at speed and sideways by steer, which
/// follows the phone's tilt; in any other state it is held still. boom_tag blows it up once.
/// </summary>
public class Car : MonoBehaviour {
	public static Car instance;
	public float speed = 20f;
	public int Oil_cut;
	public float gailv;
	public int _Level;
	public float steer;
	public bool boom_tag = false;

	void Awake() {
		instance = this;
	}

	void Update() {
		steer = Input.acceleration.x;
		if (boom_tag) {
			boom_tag = false;
			Instantiate(AIManager.instance.boom, transform.position + Vector3.up * 3, Quaternion.Euler(40, 0, 0));
			MusicManager.instance.Boom_Sounds_Play();
		}
	}

	void FixedUpdate() {
		if (Player.gameState == Constant.State_Normal) {
			// SmoothFollow.end turns the wheel colliders off for the slide-in; the run turns them on.
			GameObject wheels = transform.FindChild("WheelColliders").gameObject;
			if (!wheels.active) {
				wheels.SetActiveRecursively(true);
			}
			rigidbody.velocity = new Vector3(steer * speed, rigidbody.velocity.y, speed);
		} else {
			rigidbody.velocity = Vector3.zero;
		}
	}
}
