/*
 * Moves the main camera through the menus using its animation clips and, during a run, follows the
 * player's car while reporting road progress to RoadManager. Menu handlers set Player.gameState to
 * State_Loding, record the choice in btn_tag, and play CanKu, CanKu2 or CanKu3 forward or backward
 * at speed 0.6. Update switches to State_Main once no clip is playing, or once CanKu sits at time
 * 0 with btn_tag 1. Stop_score and Stop_select freeze a clip and enter their own states. end
 * starts a run in State_Ready, and from then on LateUpdate raycasts below target and places the
 * camera behind it.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {

    public static SmoothFollow _self;

	// The target we are following
	public static Transform target;

    public float distance;
	public float height;

    public static int btn_tag = 1;

    public GameObject Main_camera;
    public GameObject Ngui_camera;

    RaycastHit hit;
    float wantedHeight = 10.0f;
    Vector3 hitPoint = Vector3.zero;

    float Length_1;
    float Length_2;

    void Awake() {
        _self = this; 
        Length_1 = animation["CanKu"].length;
        Length_2 = animation["CanKu2"].length;
        // 1<<8 is 256, so Main_camera draws every layer except 8 and Ngui_camera draws only layer
        // 8. During transitions the handlers set -1 and 0 instead, so the main camera draws all
        // layers and Ngui_camera draws none.
        Main_camera.camera.cullingMask = -1-(1<<8);
        Ngui_camera.camera.cullingMask = (1 << 8);
        target = null;
    }
    void Update() {
        // Menu transitions are only resolved for gameState values State_Loding to State_Score.
        if (Player.gameState < Constant.State_Loding || Player.gameState > Constant.State_Score) {
            return;
        }
        // There are two ways back to the main menu: CanKu playing at time 0 while btn_tag is 1, or
        // none of CanKu, CanKu2 and CanKu3 playing.
        if (animation["CanKu"].time == 0 && btn_tag == 1 && animation.IsPlaying("CanKu")
            || animation.IsPlaying("CanKu") != true && animation.IsPlaying("CanKu2") != true && animation.IsPlaying("CanKu3") != true) {

            main_tag = true;
            animation["CanKu"].speed = 0;

            Player.gameState = Constant.State_Main;
            Main_camera.camera.cullingMask = -1 - (1 << 8);
            Ngui_camera.camera.cullingMask = (1 << 8);
            GameUI.instance.main_Play.SetActiveRecursively(true);
            GameUI.instance.Score_panel.gameObject.SetActiveRecursively(false);
        }
    }
    // Update is exec after other Update()
	void LateUpdate () 
	{
        // Play logic runs only outside these menu states, and in State_Ready only once target has
        // been set.
        if (Player.gameState == Constant.State_Ready && target == null) {
            return;
        }
        if (Player.gameState == Constant.State_Loding) { 
            return;
        }
        if (Player.gameState == Constant.State_Score) {
            return;
        }
        if (Player.gameState == Constant.State_Main) {
            return;
        }
        if (Player.gameState == Constant.State_Select) {
            return;
        }

        #region//play相机射线充油
       
        // The road collider's parent must be a piece root carrying SmoothMove, where
        // RoadManager.SetInfo stored the index.
        if (Physics.Raycast(target.position, -Vector3.up, out hit) && hit.transform.gameObject.tag.Equals("Road"))
        {
            RoadManager.instance.hasPass_now = hit.transform.parent.transform.GetComponent<SmoothMove>().index;
            // A change of piece index counts as one piece passed, so staying on the same piece
            // adds nothing.
            if (RoadManager.instance.hasPass_now != RoadManager.instance.hasPass_prev)
            {
                RoadManager.instance.ROAD_hasPass += 1;
                RoadManager.instance.hasPass_prev = RoadManager.instance.hasPass_now;
            }
            // This fires on an index-0 collider named JYZ while Victory_Time_player differs from
            // Victory_Time_road. Raising Victory_Time_player afterwards moves it one step toward
            // the road count, so each finished section pays out once.
            if (RoadManager.instance.hasPass_now == 0
                &&
                RoadManager.instance.Victory_Time_player != RoadManager.instance.Victory_Time_road
                && hit.transform.gameObject.name =="JYZ") //检定岔路口路段经过车辆
            {
                // Five oil items are placed: at the car, and 5 units ahead of, behind, left of and
                // right of it.
                Item_Manager._self.ShowOil(Player.player_car.transform.position + Vector3.forward * 5);
                Item_Manager._self.ShowOil(Player.player_car.transform.position - Vector3.forward * 5);

                Item_Manager._self.ShowOil(Player.player_car.transform.position + Vector3.left * 5);
                Item_Manager._self.ShowOil(Player.player_car.transform.position + Vector3.right * 5);
                Item_Manager._self.ShowOil(Player.player_car.transform.position);

                RoadManager.instance.ROAD_hasPass = 0;
                RoadManager.instance.hasPass_now = 0;
                RoadManager.instance.hasPass_prev = -1;
                RoadManager.instance.Victory_Time_player += 1;

                PlayerLife.life += 500; //加500油
            }
            // hitPoint keeps the last road hit, so when the ray misses or hits something else, the
            // camera height stays where it was.
            hitPoint = hit.point;
            Player._Map = hit.transform.gameObject;
            // When the car is more than 2 units above the road, its vertical speed is forced to
            // -15 while x and z are kept, pulling it back down.
            if (hit.distance > 2.0f)
                Player.player_car.rigidbody.velocity = new Vector3(Player.player_car.rigidbody.velocity.x, -15.0f, Player.player_car.rigidbody.velocity.z);
        }
        wantedHeight = hitPoint.y + height;

        // For example, a target at (3, 1.5, 100), a road hit at y 0, height 8 and distance 12 put
        // the camera at (3, 8, 88).
        transform.position = new Vector3(target.position.x, wantedHeight, target.position.z - distance);
        #endregion
    }

    public void Stop_score() {
        Main_camera.camera.cullingMask = -1 - (1 << 8);
        Ngui_camera.camera.cullingMask = (1 << 8);
        // CanKu is played but held at speed 0, so the camera stays still while the score buttons
        // are shown.
        animation.Play("CanKu");
        animation["CanKu"].speed = 0;
        score_tag = true;
        Player.gameState = Constant.State_Score; 
        GameUI.instance.score_Play.SetActiveRecursively(true);
        GameUI.instance.score_Back.SetActiveRecursively(true);

    }

    public void Stop_select() {
        Main_camera.camera.cullingMask = -1 - (1 << 8);
        Ngui_camera.camera.cullingMask = (1 << 8);
        // Whichever of CanKu or CanKu2 is running is frozen in place for the car selection panel.
        if (animation.IsPlaying("CanKu")) {
            animation["CanKu"].speed = 0;
        } else if (animation.IsPlaying("CanKu2")) {
            animation["CanKu2"].speed = 0;
        }
        select_tag = true;
        Player.gameState = Constant.State_Select;
        if (!GameUI.instance.Select_panel.gameObject.active) {
            GameUI.instance.Select_panel.gameObject.SetActiveRecursively(true);
        }
        GameUI.instance.Select_Pos1.transform.localPosition = Vector3.zero;
        GameUI.instance.changeSelect();
    }
   
	#region//重新开始
	public void end () {
        Main_camera.camera.cullingMask = -1 - (1 << 8);
        Ngui_camera.camera.cullingMask = (1 << 8);
        MusicManager.instance.Stop_Sounds();
        // witch_Car is 1-based into Player_cars. The new car starts 20 units behind the origin,
        // and iTween slides it to local zero over 3 seconds.
        Player.player_car = (GameObject)Instantiate(Player._self.Player_cars[Player.witch_Car - 1], new Vector3(0, 0, -20), Quaternion.Euler(0, 0, 0));
        Player.player_car.name = "PlayerCar_" + Player.witch_Car;
        // Oil_cut is copied from the prefab; PlayerLife subtracts it from life every second.
        Player.player_car.transform.GetComponent<Car>().Oil_cut = Player._self.Player_cars[Player.witch_Car - 1].transform.GetComponent<Car>().Oil_cut;
        Player.player_car.transform.FindChild("WheelColliders").gameObject.SetActiveRecursively(false);
        
        iTween.MoveTo(Player.player_car, iTween.Hash("islocal", true, "z", 0, "y", 0, "x", 0, "time", 3));

        RoadManager.instance.ChangePos_1 = null;     
        RoadManager.instance.ChangePos_2 = null;

        GameUI.instance.Game_panel.gameObject.SetActiveRecursively(true);
        // These panels were pushed 100000 units left at game over; setting them to zero brings
        // them back.
        GameUI.instance.gamePos1.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos2.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos3.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos4.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos5.transform.localPosition = Vector3.zero;
        GameUI.instance.Life_2.gameObject.active = false;
       
        animation["CanKu"].speed = 0;
        // CanKu is held at its last frame, using the length read in Awake.
        animation["CanKu"].time = Length_1;
        // While target is still null in State_Ready, LateUpdate returns early.
        Player.gameState = Constant.State_Ready;
        
	}

    //第一次进入主界面选择角色
    public void Star2() {
        if (animation.IsPlaying("CanKu2")) {
            Main_camera.camera.cullingMask = -1 - (1 << 8);
            Ngui_camera.camera.cullingMask = (1 << 8);
            animation.Stop("CanKu2");
            animation.Play("CanKu");
        }
    }

    public void OnMainScore() {
        Player.gameState = Constant.State_Loding;
        main_tag = false;
        // btn_tag records the menu choice; only a value of 1 lets Update treat CanKu at time 0 as
        // a return to the main menu.
        btn_tag = 2;
        animation.Stop("CanKu2");
        animation.Stop("CanKu");
        animation.Play("CanKu");
        animation["CanKu"].speed = .6f;
        Main_camera.camera.cullingMask = -1 ;
        Ngui_camera.camera.cullingMask = 0;
        GameUI.instance.main_Play.SetActiveRecursively(false);
        GameUI.instance.Score_panel.gameObject.SetActiveRecursively(true);
        GameUI.instance.score_Back.SetActiveRecursively(false);
        GameUI.instance.score_Play.SetActiveRecursively(false);
    }

    bool main_tag = false;
    public void OnMainSelect() {
        Player.gameState = Constant.State_Loding;
        // The car on show becomes the selected car before the camera starts moving.
        CarShower.selecetIndex = CarShower.showIndex;
        Debug.LogError("CarShower.showIndex" + CarShower.showIndex);
        Debug.LogError("CarShower.selecetIndex" + CarShower.selecetIndex);
        CarShower.instance.tweenCar(0);
        main_tag = false;
        btn_tag = 3;
        animation.Stop("CanKu");
        animation.Play("CanKu2");
        animation["CanKu2"].time = 0.01f;
        animation["CanKu2"].speed = .6f;
        Main_camera.camera.cullingMask = -1;
        Ngui_camera.camera.cullingMask = 0;
        GameUI.instance.main_Play.SetActiveRecursively(false);
        GameUI.instance.select_Prv.SetActiveRecursively(true);
        GameUI.instance.select_Next.SetActiveRecursively(true);
    }

    public void OnMainClose() {
        AdunionIns.Instance.CloseBannerAdCs();
        AdunionIns.Instance.DestroyAdsCs();
        Application.Quit();
    }


    bool select_tag = false;
    public void OnSelectContinue() {
        select_tag = false;
        btn_tag = 0;
        gameObject.camera.fieldOfView = 60;
        animation.Stop("CanKu2");
        animation.Play("CanKu3");
        animation["CanKu3"].speed = .6f;
        Main_camera.camera.cullingMask = -1;
        Ngui_camera.camera.cullingMask = 0;
        GameUI.instance.Select_Pos1.transform.localPosition = Vector3.left * 100000;

        // In State_Loding, LateUpdate skips the play camera and Update waits for the clips to
        // stop.
        Player.gameState = Constant.State_Loding;
    }

	public void OnSelectMain () {
        // If CanKu is still playing, the camera switches to CanKu2 at 0.99 s and runs it backward;
        // if CanKu2 is already playing, it is simply reversed.
        if (animation.IsPlaying("CanKu")) {
            animation.Stop("CanKu");
            animation.Play("CanKu2");
            animation["CanKu2"].time = 0.99f;
            animation["CanKu2"].speed = -.6f;
        } else if (animation.IsPlaying("CanKu2")) {
            animation["CanKu2"].speed = -.6f;
        }
        select_tag = false;
        btn_tag = 1;
        Main_camera.camera.cullingMask = -1;
        Ngui_camera.camera.cullingMask = 0;
        GameUI.instance.Select_Pos1.transform.localPosition = Vector3.left * 100000;

        Player.gameState = Constant.State_Loding;
    }

    public void OnSelectPrev() {
        CarShower.instance.prevCar();
    }
    public void OnSelectNext() {
        CarShower.instance.nextCar();
    }
    public void OnSelectBuy() {
        // Coins are checked before GameConfig.unlockCar is called; otherwise only a log line is
        // written.
        if (GameUI.instance.checkCoins()) {
            GameConfig.unlockCar();
        } else {
            Debug.Log("BuyCar_falt");
        }
    }

    bool score_tag = false;
    public void OnScoreSelect() {
        score_tag = false;
        btn_tag = 3;
        animation["CanKu"].speed = .6f;
        Main_camera.camera.cullingMask = -1;
        Ngui_camera.camera.cullingMask = 0;

    }
    public void OnScoreMain() {
        score_tag = false;
        btn_tag = 1;
        // With btn_tag 1, Update returns to the main menu once CanKu is back at time 0 or no clip
        // is playing.
        animation["CanKu"].speed = -.6f;
        Main_camera.camera.cullingMask = -1;
        Ngui_camera.camera.cullingMask = 0;
    }
    #endregion
}
