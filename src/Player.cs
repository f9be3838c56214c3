/*
 * Holds the run's shared static state, such as game state, selected car, coins, distance, time and
 * score, and drives the timed state changes. Update counts down the Ready phase, computes the
 * score during Normal play and finishes a Reset after one second. LateUpdate rebuilds the road
 * once _rest is set. ReStartAI and ReStartRoad clear AI cars and road pieces, and savePlayerCoin
 * adds the run's coins to the total in PlayerPrefs.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public static GameObject _Map;
    public static int P_coin = 0;
    public static int P_other = 0;

    public GameObject[] Player_cars;
    public static int witch_Car = 5;
    public static GameObject player_car = null;
    public static Player _self;
    private float _time;
	public static bool _rest = false;
	public static Vector3 player_Camera = Vector3.zero;
    public static int gameState = Constant.State_Main;
    public static float P_distance = 0;
    public static float P_time = 0;
    public static float P_score = 0;

    private float resetCar_Time;

    void Awake()
    {
        _self = this;
        GameObject.Find("Player").SetActiveRecursively(false);
    }
	void Update () {
        if (gameState == Constant.State_Ready)
        {
            P_time = 0;
            _time += Time.deltaTime;
            // After 3 seconds of Ready, the camera follows the car's Ray child and play begins.
            if (_time >= 3)
            {
                _time = 0;
                SmoothFollow.target = player_car.transform.FindChild("Ray").transform;
                gameState = Constant.State_Normal;
            }
        } else if (gameState == Constant.State_Normal) {
			P_time += Time.deltaTime;
			P_distance = player_car.transform.position.z;
            // Example: 2 others, 15 coins and z 340.5 give 200 + 150 + 340.5 = 690.5.
            P_score = P_other * 100 + P_coin * 10 + P_distance;
        } else if (gameState == Constant.State_Reset) {
            resetCar_Time += Time.deltaTime;
            if (resetCar_Time > 1f) {
                resetCar_Time = 0f;
                gameState = Constant.State_Normal;
                // The car reappears at x 0 and 20 units further back in z, with its yaw cleared.
                player_car.transform.position = new Vector3(0f, player_car.transform.position.y, player_car.transform.position.z - 20f);
                player_car.transform.localEulerAngles = new Vector3(player_car.transform.localEulerAngles.x, 0, player_car.transform.localEulerAngles.z);
            }
        }
	}
	
	void LateUpdate () {
		if (_rest == true) {
			// The flag is cleared before initRoad runs, so each set causes one rebuild, after all
			// of that frame's Updates.
			_rest = false;
			RoadManager.instance.initRoad();
		}
	}

    public void ReStartAI()
    {
        // FindGameObjectsWithTag finds only active objects, so AI cars already parked in the pool
        // are not filed twice.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("AI");
        if (objs != null)
        {
            foreach (GameObject i in objs)
            {
                i.GetComponent<AI>().resetAi();
                ObjectPool.self.addObject(i);
            }
        }
    }

    public void ReStartRoad()
    {
        // Road pieces are destroyed here rather than returned to ObjectPool.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Road_1");
        if (objs != null)
        {
            foreach (GameObject i in objs)
            {
                Destroy(i);
            }
        }
        GameObject[] objs_2 = GameObject.FindGameObjectsWithTag("Road_2");
        if (objs_2 != null)
        {
            foreach (GameObject i in objs_2)
            {
                Destroy(i);
            }
        }
        GameObject[] objs_3 = GameObject.FindGameObjectsWithTag("Road_3");
        if (objs_3 != null)
        {
            foreach (GameObject i in objs_3)
            {
                Destroy(i);
            }
        }
        GameObject[] objs_4 = GameObject.FindGameObjectsWithTag("Road_4");
        if (objs_4 != null)
        {
            foreach (GameObject i in objs_4)
            {
                Destroy(i);
            }
        }
    }

    public static void savePlayerCoin() {
        // GetInt returns 0 when the key is absent; P_coin is not cleared here, so a second call
        // adds the same coins again.
        int save_coins = PlayerPrefs.GetInt("coins");
        PlayerPrefs.SetInt("coins", save_coins + P_coin);
    }
}
