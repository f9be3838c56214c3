/*
 * Keeps the road filled with AI cars. Each LateUpdate counts active objects tagged AI, and while
 * there are fewer than AiCount it spawns one from ObjectPool. The new car is placed ahead of the
 * player by getPos, and its prefab is chosen by getAiCate from Player.witch_Car and Car.gailv.
 * _rota alternates the travel direction of successive spawns. initAi places a first batch at fixed
 * spacing, and the static instance lets AI reach the boom prefab.
 */
using UnityEngine; 

public class AIManager : MonoBehaviour { 
	
	/// <summary>
	/// getAiCate can return indexes up to 5, so this needs at least six prefabs.
	/// </summary>
	public GameObject[] Ai; 
	public int AiCount=5; 
	private Transform _transform; 
	private GameObject _ai;
	private int ai_count;
	private GameObject aiPlayer;
	public float speed = 90f;
	public GameObject boom;
	/// <summary>
	/// Its sign flips before each spawn. Starting at 1, the first car gets -1, the next +1, and so
	/// on.
	/// </summary>
	private int _rota=1;
	private int rang_tag;
	public static AIManager instance;
	void Awake() 
	{
		instance = this;
		Destroy (GameObject.Find ("AI"));
	} 
	
	// Use this for initialization 
	void Start() 
	{ 
	} 
	
	// Update is called once per frame 
	void LateUpdate() 
	{ 
		if (Player.gameState != Constant.State_Normal) {
			return;
		}
		ai_count = this.countAi ();
		// At most one car is added per frame, even when several are missing.
		if (ai_count < AiCount ) {
			updateAi ();
		}
	}

	public void initAi(){
		for(int i=0;i<AiCount;i++){
			_ai = Ai[Random.Range(0,Ai.Length)];
			_rota=_rota*-1;
			aiPlayer = ObjectPool.self.getObject(_ai.name);
			// The lane x is _rota × 4, and cars are spaced 15 apart from z 120. With AiCount 5,
			// i=0 gives (-4, 120) and i=1 gives (4, 135).
			aiPlayer.transform.position = new Vector3(_rota*4,0.5f,120+i*15);
			aiPlayer.transform.localRotation=Quaternion.Euler(0f,_rota==-1?180:0,0f);
			aiPlayer.GetComponent<AI>().directionAi = _rota;
			aiPlayer.GetComponent<AI>().x_Ai_n = _rota*4;
			aiPlayer.GetComponent<AI>().x_Ai_d = Random.Range (0,2)==0?-4:2;
			aiPlayer.GetComponent<AI>().x_Ai_s = Random.Range (0,2)==0?10:14.5f;
			aiPlayer.GetComponent<AI>().init_tag = true;//目的是设置小怪初始化时往两侧移动
			aiPlayer.SetActiveRecursively(true);
			aiPlayer.transform.GetComponent<AI>().has_enegy=true;
		}
	}
	
	public void updateAi(){
		_ai = Ai[getAiCate()];
		_rota=_rota*-1;
		aiPlayer = ObjectPool.self.getObject(_ai.name);
		aiPlayer.transform.position = getPos();
		aiPlayer.transform.localRotation=Quaternion.Euler(0f,_rota==-1?180:0,0f);
		aiPlayer.GetComponent<AI>().directionAi = _rota;
		aiPlayer.GetComponent<AI>().x_Ai_n = _rota*4;
		aiPlayer.GetComponent<AI>().x_Ai_d = Random.Range (0,2)==0?-4:2;
		aiPlayer.GetComponent<AI>().x_Ai_s = Random.Range (0,2)==0?10:14.5f;
		aiPlayer.GetComponent<AI>().init_tag = true;//目的是设置小怪初始化时往两侧移动
		// Clears the same fields as resetAi, except zha and zha_time.
		aiPlayer.GetComponent<AI>().ai_yan = false;
		aiPlayer.GetComponent<AI>().has_yan = false;
		aiPlayer.GetComponent<AI>().Boom_tag = false;
		aiPlayer.GetComponent<AI>().boom_time = 0;
		aiPlayer.GetComponent<AI>().rate_tag = 0;
		aiPlayer.GetComponent<AI>().x_Ai = 0;
		aiPlayer.SetActiveRecursively(true);
		aiPlayer.transform.GetComponent<AI>().has_enegy=true;
	}
	
	public int getAiCate(){
		// Integer Random.Range excludes the maximum, so rang_tag is 1 to 60.
		rang_tag = Random.Range (1, 61);
		int pick = 0;
		if (Player.witch_Car==1){
			// gailv × 60 sets the chance of index 0. gailv 0.5 gives 30, so rang_tag 1 to 30
			// returns 0, a 30-in-60 chance.
			if (Player.player_car.transform.GetComponent<Car>().gailv*60>=rang_tag){
				return 0;
			}
			// pick is 1..3. With Victory_Time_player at 2 or more, pick 2 becomes index 4 or 5.
			pick = Random.Range (1,4);
			if (pick<=2){
				if (RoadManager.instance.Victory_Time_player>=2){
					if (pick==2){
						return Random.Range (4,6);
					}
					return pick;
				}else{
					return 1;
				}
			}else{
				// Here pick is 3, which returns index 2.
				return pick-1;
			}
		}else if (Player.witch_Car == 2){
			if (Player.player_car.transform.GetComponent<Car>().gailv*60>=rang_tag){
				// The gailv band is split in half. With gailv 0.5, rang_tag 1 to 14 returns 0 and
				// 15 to 30 returns 1.
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.5f>rang_tag){
					return 0;
				}
				return 1;
			}else{
				// pick is 2 to 4. Pick 4 returns 3; pick 3 returns 3 once Victory_Time_player is
				// at least 2, and pick 2 returns 5. Otherwise picks 2 and 3 return 2.
				pick = Random.Range (2,5);
				if (pick<=3){
					if (RoadManager.instance.Victory_Time_player>=2){
						if (pick==2){
							return Random.Range (5,6);
						}
						return pick;
					}else{
						return 2;
					}
				}else{
					return pick-1;
				}
			}
		}else if (Player.witch_Car == 3){
			if (Player.player_car.transform.GetComponent<Car>().gailv*60>=rang_tag){
				// The band is split into thirds for indexes 0, 1 and 2.
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.33f>rang_tag){
					return 0;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.66f>rang_tag){
					return 1;
				}
				return 2;
			}else{
				// Picks 3 and 4 return 3; pick 5 returns 4.
				pick = Random.Range (3,6);
				if (pick<=4){
					return 3;
				}else{
					return pick-1;
				}
			}
		}else if (Player.witch_Car == 4){
			if (Player.player_car.transform.GetComponent<Car>().gailv*60>=rang_tag){
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.25f>rang_tag){
					return 0;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.5f>rang_tag){
					return 1;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.75f>rang_tag){
					return 2;
				}
				return 3;
			}else{
				// Picks 4 and 5 return 4; pick 6 returns 5.
				pick = Random.Range (4,7);
				if (pick<=5){
					return 4;
				}else{
					return pick-1;
				}
			}
		}else if (Player.witch_Car == 5){
			if (Player.player_car.transform.GetComponent<Car>().gailv*60>=rang_tag){
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.2f>rang_tag){
					return 0;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.4f>rang_tag){
					return 1;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.6f>rang_tag){
					return 2;
				}
				if ((Player.player_car.transform.GetComponent<Car>().gailv*60)*0.8f>rang_tag){
					return 3;
				}
				return 4;
			}else{
				return 5;
			}
		}
		
		// Any other witch_Car value falls back to index 0.
		return 0;
	}
	
	private int countAi(){
		int count = 0;
		// FindGameObjectsWithTag returns only active objects, so inactive cars waiting in the pool
		// are not counted.
		GameObject[] ais = GameObject.FindGameObjectsWithTag("AI");
		if (ais!=null){
			foreach(GameObject ai in ais){
				count+=1;
			}
		}
		return count;
	}
	
	private Vector3 getPos()
	{
		// z is player z + 100 + (1 or 2) × 20 to 40, so 120 to 180 ahead; for example, 1 × 30
		// gives 130. The ray starts at y 15 to probe the road below.
		Vector3 pos = new Vector3(0,15,Player.player_car.transform.position.z + 100 + Random.Range(1,3)*Random.Range (20f,40f));//制造新AI的地方
		RaycastHit hit;
		// The drop height, and for two cases a further 50 along z, depends on the road piece hit.
		// A miss leaves y at 15.
		if(Physics.Raycast(pos,Vector3.down,out hit)){
			if (hit.transform.root.gameObject.name.Equals("Road_2_4")){
				pos += new Vector3 (0,-4,50);
			}else if (hit.transform.gameObject.name.Equals("xiapo")){
				pos += new Vector3 (0,-14.5f,50);
			}else if (hit.transform.root.gameObject.name.Equals("Road_3_1")||hit.transform.root.gameObject.name.Equals("Road_3_2")||hit.transform.root.gameObject.name.Equals("Road_3_3")){
				pos += new Vector3 (0,-4,0);
			}else{
				pos += new Vector3 (0,-14.5f,0);
			}
		}

		GameObject[] ais = GameObject.FindGameObjectsWithTag("AI");
		// If a car heading +z sits within 10 on z, a fresh random position is drawn recursively.
		// Cars heading -z never block.
		foreach (GameObject ai in ais) {
			if (ai.transform.GetComponent<AI>().directionAi == 1){
				if (Mathf.Abs(ai.transform.position.z -pos.z) < 10){
					return getPos ();
					
				}
			}
		}
		ais = null;
		
		return pos;
	}
}
