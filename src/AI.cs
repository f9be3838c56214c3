/*
 * Drives one pooled traffic car along world z. FixedUpdate applies speed-squared drag and a
 * constant push whose sign follows directionAi, then clears world x velocity. Update toggles
 * BlackCar by wheel contact, eases rotation and x toward the lane, and sends the car back to
 * ObjectPool by its distance from the player. LateUpdate snaps x while init_tag marks a fresh
 * spawn. A nonzero zha, which Bus sets on impact, makes Zha pay out a reward after a short delay
 * and reset the car; most of this runs only while Player.gameState is Constant.State_Normal.
 */
using UnityEngine; 

public class AI : MonoBehaviour { 
	// Car properties 
	private GameObject instance;
	public int Level;
	public int Oil_Make;
	public int Cate;
	public float boom_time;
	/// <summary>
	/// Bus sets this on impact. While true, the car gets no engine force and no rotation or x
	/// easing, and it ignores later collisions.
	/// </summary>
	public bool Boom_tag=false;
	/// <summary>
	/// ai_yan asks for smoke. has_yan records that Yan has already spawned it, so each life gets
	/// one smoke child; resetAi clears both.
	/// </summary>
	public bool ai_yan =false;
	public bool has_yan = false;
	/// <summary>
	/// 1 or 2 makes Update roll the car toward z -180 or 180 each frame. Any other value adds no
	/// roll.
	/// </summary>
	public int rate_tag;
	/// <summary>
	/// +1 pushes toward +z and -1 toward -z. AIManager sets the matching yaw of 0 or 180 at spawn.
	/// </summary>
	public int directionAi;
	public float x_Ai_s;
	public float x_Ai_d;
	public float x_Ai_n;
	/// <summary>
	/// Target lane x. While it is 0, changeRoad does nothing and restPos eases toward x = 0.
	/// </summary>
	public float x_Ai;
	/// <summary>
	/// True just after spawn. restPos pauses while it is set, and changeRoad clears it once x
	/// matches a nonzero x_Ai.
	/// </summary>
	public bool init_tag;
	public Transform centerOfMass; 
	public float Enegy = 500;
	public GameObject yan;
	public float _Mass = 150f;				
	public float topSpeed = 60; 
	public Vector3 dragMultiplier = new Vector3(2.0f, 5.0f, 1.0f); 
	private float initialDragMultiplierX = 10.0f; 
	private RaycastHit hit;
	/// <summary>
	/// The force actually applied. Awake seeds it from Enegy, and Update swaps it to 5000 or back
	/// to Enegy by the sign of directionAi.
	/// </summary>
	private float _Enegy;
	/// <summary>
	/// 0 is idle. 1 or 2 selects which payout Zha runs.
	/// </summary>
	public int zha;
	private float zha_time;
	bool blackcar_tag = true;
	public WheelCollider[] AI_wheels;
	public GameObject BlackCar;

	public  bool has_enegy=true;

	void Awake() 
	{ 
		rate_tag = 0;
		this._Enegy = Enegy;
	} 

	void Start() 
	{ 
		rigidbody.centerOfMass = centerOfMass.localPosition;
		rigidbody.mass = this._Mass;
		initialDragMultiplierX = dragMultiplier.x; 
	}

	public static bool IN_OUT = false;

	// Update for every frame rate 
	void Update() 
	{
		if (!this.transform.gameObject.active)
			return;
		// BlackCar.active is written only when it differs from the grounded result, so nothing
		// changes on frames where both already agree.
		blackcar_tag = check_Ai_is_ground();
		if (!blackcar_tag&&BlackCar.active){
			BlackCar.active=false;
		}else if (blackcar_tag&&!BlackCar.active){
			BlackCar.active=true;
		}
		// Zha runs before the game-state check, so a pending explosion still counts down in other
		// states.
		Zha ();
		if (Player.gameState == Constant.State_Normal) { 
			rigidbody.centerOfMass = centerOfMass.localPosition;

			//更改速度
			if (this.directionAi<0){
				_Enegy = 5000f;
			}
			if (this.directionAi>0){
				_Enegy = Enegy;
			}
			this.restRota();
			this.restPos();
			this.disRest();
			this.Yan();
			if (rate_tag == 1){
				transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,-180),Time.deltaTime*2);
			}
			if (rate_tag == 2){
				transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.Euler(transform.rotation.eulerAngles.x,transform.rotation.eulerAngles.y,180),Time.deltaTime*2);
			}
		}
	} 

	void LateUpdate(){
		if (!this.transform.gameObject.active)
			return;
		if (Player.gameState == Constant.State_Normal) { 
			this.changeRoad();
		}
	}
	void FixedUpdate() 
	{ 
		if (!this.transform.gameObject.active)
			return;
		if (Player.gameState == Constant.State_Normal) { 
			// Calculate the local velocity of the car 
			Vector3 localVelocity = this.transform.InverseTransformDirection(rigidbody.velocity); 

			// Apply drag 
			Vector3 absoluteVelocity = new Vector3(-localVelocity.x * Mathf.Abs(localVelocity.x), -localVelocity.y * Mathf.Abs(localVelocity.y), -localVelocity.z * Mathf.Abs(localVelocity.z)); 
			Vector3 scaledVelocity = Vector3.Scale(this.dragMultiplier, absoluteVelocity); 

			// Additional side drag for greater control 
			scaledVelocity.x *= this.topSpeed / localVelocity.magnitude; 
			// Below 5 units/s sideways, a linear term replaces the quadratic one. Sideways speed 2
			// gives -2 × 2 = -4.
			if (Mathf.Abs(localVelocity.x) < 5f) 
				scaledVelocity.x = -localVelocity.x * this.dragMultiplier.x; 

			rigidbody.AddForce(this.transform.TransformDirection(scaledVelocity) * rigidbody.mass * Time.deltaTime * 1f); 

			if (!this.Boom_tag&&this.has_enegy) {
				// The force is applied along world z regardless of the car's rotation.
				if (directionAi==1){
					this.transform.rigidbody.AddForce (0, 0, this._Enegy); 
				}else if (directionAi==-1){
					this.transform.rigidbody.AddForce (0, 0, -this._Enegy); 
				}


				// World x velocity is zeroed every step, so x changes only through restPos and
				// changeRoad.
				this.transform.rigidbody.velocity = new Vector3 (0, transform.rigidbody.velocity.y, transform.rigidbody.velocity.z);
			} 
		} else { 
			this.transform.rigidbody.velocity = Vector3.zero; 
		} 
	} 

	void OnCollisionEnter(Collision other) {
		if (this.Boom_tag)
			return;
		if (Player.gameState != Constant.State_Normal) {
			return;
		}
		if (other.transform.root.tag=="Player"){
			return;
		}
		if (other.transform.tag=="Road"){
			return;
		}

		Transform selfRoot = transform.root;
		Transform otherRoot = other.transform.root;
		if (!selfRoot.gameObject.active)
			return;
		if (!otherRoot.gameObject.active)
			return;
		// Of two colliding cars, the one with the smaller z destroys itself and the one further
		// ahead survives.
		if (selfRoot.transform.position.z<otherRoot.transform.position.z){
			Destroy(this.gameObject);
		}
	}




	private void restRota(){
		if (!this.Boom_tag){
			if (directionAi==1){
				transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.Euler(0,0,0),Time.deltaTime*5);
			}else if (directionAi==-1){
				transform.rotation=Quaternion.Lerp(transform.rotation,Quaternion.Euler(0,180,0),Time.deltaTime*5);
			}
		}
	}

	private void restPos(){

		if (!this.Boom_tag&&!init_tag){
			// The fixed factor 0.02 closes 2% of the x gap each frame, whatever the frame rate. A
			// gap of 4 becomes 3.92.
			transform.position=Vector3.Lerp(transform.position,new Vector3(x_Ai,transform.position.y,transform.position.z),0.02f);
		}

	}

	private void disRest(){
		// Cars more than 50 behind or 250 ahead of the player are reset and handed back to the
		// pool.
		if (transform.position.z<Player.player_car.transform.position.z-50){
			this.resetAi();
			ObjectPool.self.addObject(this.gameObject);
		}else if (transform.position.z>Player.player_car.transform.position.z+250){
			this.resetAi();
			ObjectPool.self.addObject(this.gameObject);
		}
	}

	private void changeRoad(){
		if (init_tag&&this.x_Ai!=0){
			transform.position=new Vector3(x_Ai,transform.position.y,transform.position.z);
		}
		// The exact float compare holds because changeRoad has just assigned x_Ai directly.
		if (transform.position.x==this.x_Ai&&this.x_Ai!=0){
			init_tag=false;
		}
	}




	private void Yan(){
		if (this.ai_yan){
			if (!this.has_yan){
				this.has_yan=true;
				// The smoke is parented to the car so it follows it, and so resetAi can find it
				// later as a child.
				GameObject boom=(Instantiate(yan,transform.position+new Vector3(0,0.5f,0.5f),Quaternion.Euler(0,0,0)) as GameObject);
				boom.transform.parent=this.transform;
			}
		}
	}

	/// <summary>
	/// Restores pooled defaults. The car's own smoke child is detached and destroyed.
	/// </summary>
	public void resetAi(){
		this.ai_yan=false;
		this.has_yan=false;
		this.Boom_tag=false;
		this.boom_time=0;
		this.rate_tag=0;
		this.x_Ai=0;
		this.init_tag=false;
		this.zha=0;
		this.zha_time=0;
		// Unity names instantiated copies with a (Clone) suffix, so this matches smoke spawned
		// from a prefab named Yan2.
		Transform smoke = transform.FindChild("Yan2(Clone)");
		if (smoke){
			// Destroy is deferred to the end of the frame. Detaching first takes the smoke out of
			// the hierarchy at once.
			smoke.parent=null;
			Destroy(smoke.gameObject);
		}

		transform.localRotation=Quaternion.Euler(0f,0f,0f);
	}

	void Zha(){//油桶例子爆炸

		if (zha!=0){

			zha_time+=Time.deltaTime;
			if (zha == 1){
				// The payout fires after 0.5 s, or earlier once the car falls more than 40 behind
				// the player.
				if (zha_time>=0.5||transform.position.z < Player.player_car.transform.position.z-40){
					zha=0;
					zha_time=0;
					// Drops are placed at the car's x and z but at the player's height + 1, 2
					// units to each side.
					Item_Manager._self.MakeOil("Item_Oil_2",new Vector3(transform.position.x,Player.player_car.transform.position.y+1,transform.position.z) + Vector3.left*2);
					Item_Manager._self.MakeOil("Item_Oil_2",new Vector3(transform.position.x,Player.player_car.transform.position.y+1   ,transform.position.z) + Vector3.right*2);
					

					Instantiate(AIManager.instance.boom,new Vector3(transform.position.x,Player.player_car.transform.position.y + 3,transform.position.z),Quaternion.Euler(40,0,0));
					Item_Manager._self.MakeCoin("Item_Coin",new Vector3(transform.position.x,Player.player_car.transform.position.y+1,transform.position.z) + Vector3.forward*2);
					Item_Manager._self.ShowCoin(Player.player_car.transform.position);
					
					Item_Manager._self.ShowOil(Player.player_car.transform.position);
					// Payout 1 adds 5 coins; payout 2 adds 10.
					Player.P_coin+=5;
					this.resetAi();
					// zha_you runs after resetAi but before the car is moved, so the blast is
					// centred where the car stood.
					zha_you();
					MusicManager.instance.Boom_Sounds_Play();
					// Drops the car 20 below and to x 0, out of play. It stays active until
					// disRest recycles it by distance.
					this.transform.position=new Vector3(0,this.transform.position.y-20,this.transform.position.z);
				}
			}

			if (zha == 2){
				if (zha_time>=0.5||transform.position.z < Player.player_car.transform.position.z-40){
					zha=0;
					zha_time=0;
					Item_Manager._self.MakeOil("Item_Oil_1",new Vector3(transform.position.x,Player.player_car.transform.position.y+1,transform.position.z) + Vector3.left*2);
					Item_Manager._self.MakeOil("Item_Oil_1",new Vector3(transform.position.x,Player.player_car.transform.position.y+1,transform.position.z) + Vector3.right*2);
					Item_Manager._self.MakeCoin("Item_Coin",new Vector3(transform.position.x,Player.player_car.transform.position.y+1,transform.position.z) + Vector3.forward*2);

					Instantiate(AIManager.instance.boom,new Vector3(transform.position.x,Player.player_car.transform.position.y + 3,transform.position.z),Quaternion.Euler(40,0,0));
					Item_Manager._self.ShowCoin(Player.player_car.transform.position);
					
					Item_Manager._self.ShowOil(Player.player_car.transform.position);
					Player.P_coin+=10;
					this.resetAi();
					zha_you();
					MusicManager.instance.Boom_Sounds_Play();
					this.transform.position=new Vector3(0,this.transform.position.y-20,this.transform.position.z);
				}
			}
		}
	}

	void zha_you(){
		Vector3 pos = this.transform.position;
		// Objects tagged YOU or COIN within radius 10 are pushed outward with force 1000.
		Collider[] colliders = Physics.OverlapSphere(pos, 10f);
		foreach (Collider hit in colliders)
		{   
			if (hit.transform.gameObject.tag == "YOU")
				hit.rigidbody.AddExplosionForce(1000, pos, 10f);
			if (hit.transform.gameObject.tag == "COIN")
				hit.rigidbody.AddExplosionForce(1000, pos, 10f);
		}
	}

	private bool check_Ai_is_ground(){

		// Returns on the first grounded wheel. An empty array yields false.
		foreach (WheelCollider wheel in AI_wheels) {
			if (wheel.isGrounded) {
				return true;			
			}
		}
		return false;
	}
}
