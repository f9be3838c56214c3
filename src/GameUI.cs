/*
 * Drives the menu, score, car-select, in-game, pause and game-over panels, and holds the static
 * instance that GameConfig and GameUI_2D call into. Awake publishes the instance and loads the car
 * data. Start sets which panels are visible at first, and Update copies life, score and coins into
 * widgets each frame. LateUpdate advances the 20-segment road progress bar and the low-life blink.
 * Most menu buttons forward to SmoothFollow._self, while setData and changeSelect fill labels from
 * the GameConfig records and AssetsManager.carData.
 */
using UnityEngine;
using System.Collections;using System.Collections.Generic;
public class GameUI : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; GameConfig.unlockCar and the GameUI_2D handlers reach the panels through
	/// it.
	/// </summary>
	public static GameUI instance = null;

    public UIPanel Main_panel;
    public UIPanel Exit_panel;
    public UIPanel Score_panel;
    public UIPanel Select_panel;
    public UIPanel Game_panel;
    public UIPanel Pause_panel;
    public UIPanel Over_panel;
    //开始界面上涉及到的的GameObject
    public GameObject Music_On;
    public GameObject Music_Off;
    public GameObject main_Play;
	//记录积分界面上的三天记录
    public UILabel[] Score;
    public UILabel[] Coin;
    public UILabel[] Dis;

    public GameObject score_Play;
    public GameObject score_Back;
    public GameObject Lock;
    public UILabel CoinNum_label;
    public UILabel Price_label;
    public GameObject Play_Button;
    public GameObject Buy_Button;
    public GameObject Tiled_a;
    public GameObject Tiled_d;
    public GameObject select_Prv;
    public GameObject select_Next;
    public GameObject sele_Tag;
    public GameObject Select_Pos1;

    /// <summary>
    /// Set to false by OnSelectPrev and OnSelectNext when a slide starts; both ignore clicks while
    /// it is false.
    /// </summary>
    public static bool showSelectUi;
    //游戏界面上涉及到的GameObject与UILabel
    public UIFilledSprite Life;
    public UIFilledSprite Life_2;
	/// <summary>
	/// Seconds the low-life bar has been visible in the current blink; reset to 0 when the blink
	/// restarts, when life recovers or when play is not in the normal state.
	/// </summary>
	public static float show_life_2_time;

	public UILabel scoreLabel;
    public UILabel coinLabel;
    /// <summary>
    /// Twenty markers each: yellow marks the current segment and blue marks segments already
    /// passed.
    /// </summary>
    public GameObject[] _yellow;
    public GameObject[] _blue;
    //游戏界面2DUI上一些东西的坐标，使得可以在游戏中显示UI与暂停界面显示UI的切换
    public GameObject gamePos1;
    public GameObject gamePos2;
    public GameObject gamePos3;
    public GameObject gamePos4;
    public GameObject gamePos5;
    public GameObject pausePos1;
    //游戏结束界面上涉及到的GameObject与UILabel
    public UILabel over_scoreLabel;
    public UILabel over_coinLabel;
    public UILabel over_disLabel;
    public GameObject over_Pos1;
    private void Awake()
    {
        instance = this;
        AdunionIns.Instance.InitAdunionInsCs();
		AdunionIns.Instance.ShowBannerAdCs(7);
		StartCoroutine (showAdsOnGameStart());
        // Loads AssetsManager.carData here so changeSelect and checkCoins can find it later; on a
        // first run this call also wipes PlayerPrefs.
        GameConfig.getLocalConfig();
    }
	IEnumerator showAdsOnGameStart()
	{
		yield return new WaitForSeconds(0.1f);
		AdunionIns.Instance.ShowFullScreenAdCs ("gamestart");
	}
    // Use this for initialization
    void Start()
    {
        Exit_panel.gameObject.SetActiveRecursively(false);
        Main_panel.gameObject.SetActiveRecursively(true);
        Music_Off.active = false;

        Select_panel.gameObject.SetActiveRecursively(false);
        select_Prv.SetActiveRecursively(true);
        select_Next.SetActiveRecursively(true);

        Game_panel.gameObject.SetActiveRecursively(false);
        Pause_panel.gameObject.SetActiveRecursively(false);
        Over_panel.gameObject.SetActiveRecursively(false);

        setData();
    }

    // Update is called once per frame
    void Update()
    {
        // Life is on a 0 to 1000 scale: 1000 fills the bar and 500 gives 0.5.
        Life.fillAmount = PlayerLife.life * 0.001f;
        Life_2.fillAmount = PlayerLife.life * 0.001f;

        scoreLabel.text =  "" +(int)Player.P_score;
        coinLabel.text =  "" + Player.P_coin;
    }

    void LateUpdate()
    {
        Show_way();
        if (Player.gameState == Constant.State_Normal)
        {
            // At 200 life or less the second bar blinks. It is switched on, stays on until
            // show_life_2_time passes 0.5 seconds, is off for one frame, and is switched on again
            // the next frame.
            if (PlayerLife.life <= 200 && !Life_2.gameObject.active)
            {
                Life_2.gameObject.active = true;
            }
            else if (PlayerLife.life <= 200 && Life_2.gameObject.active)
            {

                show_life_2_time += Time.deltaTime;
                if (show_life_2_time > 0.5f)
                {
                    show_life_2_time = 0;
                    Life_2.gameObject.active =false;
                }
            }
            else
            {
                show_life_2_time = 0;
                Life_2.gameObject.active = false;
            }
        }
        else
        {
            show_life_2_time = 0;
        }
    }

    public void pause_show_way()
    {        
        int _hasGo = 0;
        // Segments reached is 20 × roads passed / roads in this round, truncated, with the round
        // index capped at 5. Example: 30 of 100 roads gives 6.
        _hasGo = (int)(20.0f * (RoadManager.instance.ROAD_hasPass * 1.0f / RoadManager.instance.Roads_NUM[(RoadManager.instance.Victory_Time_player > 5 ? 5 : RoadManager.instance.Victory_Time_player)]));
        Debug.Log("_hasGo  :" + _hasGo);        
        // At 0 or 1, only the first yellow marker shows.
        if (_hasGo <= 1)
        {
            for (int i = 0; i < 20; ++i)
            {
                if (i == 0)
                {
                    _yellow[0].active = true;
                    _blue[0].active = false;
                }
                else
                {
                    _yellow[i].active = false;
                    _blue[i].active = false;
                }
            }
        }
        else
        {
            // Rebuilds the bar. For 6: blue 0 to 4, yellow at 5, and markers 6 to 19 cleared. The
            // yellow markers below the current one are left as they are.
            for (int i = 0; i < _hasGo - 1; ++i)
            {
                _blue[i].active = true;
            }
            for (int i = _hasGo; i < 20; ++i)
            {
                _yellow[i].active = false;
                _blue[i].active = false;
            }
            _yellow[_hasGo - 1].active = true;
            _blue[_hasGo - 1].active = false;
        }
    }
    public void Show_way()
    {
        // Per-frame version of the same count; _hasGo must stay at or below 20 for the marker
        // indexes to be valid.
        int _hasGo = 0;
        _hasGo = (int)(20.0f * (RoadManager.instance.ROAD_hasPass * 1.0f / RoadManager.instance.Roads_NUM[(RoadManager.instance.Victory_Time_player>5?5:RoadManager.instance.Victory_Time_player)]));
        if (_hasGo <= 1)
        {
            for (int i = 0; i < 20; ++i)
            {
                if (i == 0)
                {
                    _yellow[0].active = true;
                    _blue[0].active = false;
                }
                else
                {
                    _yellow[i].active = false;
                    _blue[i].active = false;
                }
            }
        }
        else
        {
            // This only switches markers on, so markers lit in earlier frames stay lit;
            // pause_show_way is what clears the segments ahead.
            _blue[_hasGo - 2].active = true;
            _yellow[_hasGo - 1].active = true;
        }
    }

    #region 	按钮
    private void OnMainScoreClick()
    {
        SmoothFollow._self.OnMainScore();
    }
    private void OnMainSelectClick()
    {
        SmoothFollow._self.OnMainSelect();
    }

    private void OnMainMusicClick()
    {
        // Turning music off also stops sounds, while turning it on only sets the flag and swaps
        // the icons.
        if (MusicManager.isMusic)
        {
            MusicManager.isMusic = false;
            Music_On.SetActiveRecursively(false);
            Music_Off.SetActiveRecursively(true);
            MusicManager.instance.Stop_Sounds();
        }
        else
        {
            Music_On.SetActiveRecursively(true);
            Music_Off.SetActiveRecursively(false);
            MusicManager.isMusic = true;

        }
    }
    private void OnMainCloseClick()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamestart");
        Exit_panel.gameObject.SetActiveRecursively(true);
    }

    private void onMainRateClick()
    {
        Application.OpenURL("market://details?id=com.example.racinggame");
    }
    private void onMainMoreClick()
    {
        Application.OpenURL("http://moreapps.example/android?language=en&tag=moreapps");
    }
    private void OnMainGetGift()
    {
        AdunionIns.Instance.ShowFullScreenAdCs("gamestart");
        Debug.Log("GET GIFT");
    }
    private void OnScoreMainClick()
    {
        SmoothFollow._self.OnScoreMain();
    }

    private void OnScoreSelectClick()
    {
        SmoothFollow._self.OnScoreSelect();
    }
    private void OnSelectMainClick()
    {
        SmoothFollow._self.OnSelectMain();
    }
    private void OnSelectContinueClick()
    {
        SmoothFollow._self.OnSelectContinue();
        AdunionIns.Instance.CloseBannerAdCs();
    }
    private void OnSelectBuyClick()
    {
        SmoothFollow._self.OnSelectBuy();
    }

    private void OnSelectPrev()
    {
        // Index 1 is the lower bound, so Prev does nothing on the first car.
        if (!showSelectUi || CarShower.selecetIndex == 1)
        {//如果还在滑动就不响应这个按钮
            return;
        }
        showSelectUi = false;
        sele_Tag.SetActiveRecursively(false);
        SmoothFollow._self.OnSelectPrev();
    }
    private void OnSelectNext()
    {
        // Index 5 is the upper bound for Next.
        if (!showSelectUi || CarShower.selecetIndex == 5)
        {//如果还在滑动就不响应这个按钮
            return;
        }
        showSelectUi = false;
        sele_Tag.SetActiveRecursively(false);
        SmoothFollow._self.OnSelectNext();
    }
    #endregion
	/// <summary>
	///设置记录 
	/// </summary>
    public void setData()
    {
        // Zero does not beat a stored score of zero or more, so this call loads or creates the
        // records and rewrites them without adding a run.
        GameConfig.checkTop(0, 0, 0);
        for (int i = 0; i < 3; i++)
        {
            Score[i].text = "" + GameConfig.topScoreList[i];
            Coin[i].text = "" + GameConfig.topCoinList[i];
            Dis[i].text = "" + GameConfig.topDisList[i];
        }  
    }
    /// <summary>
    /// Spends the selected car's price from the "coins" key if the balance covers it. Example: 2500
    /// coins and a price of 2000 leave 500 saved and return true. An empty carData slot or a short
    /// balance returns false and changes nothing.
    /// </summary>
    public bool checkCoins()
    {
        CarModel model = AssetsManager.carData[CarShower.selecetIndex];
        if (model == null)
        {
            return false;
        }
        int coin = PlayerPrefs.GetInt("coins");
        // The price is parsed from the config string, so a non-numeric value throws.
        if (coin >= int.Parse(model.price))
        {
            coin -= int.Parse(model.price);
            PlayerPrefs.SetInt("coins", coin);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 购车界面中UI上一些数据的改变
    /// </summary>
    public void changeSelect()
    {
        // carData is filled by getLocalConfig; until then there is nothing to show.
        if (AssetsManager.carData == null)
            return;
        //获得被用户选中的车辆模型的对象
        var model = AssetsManager.carData[CarShower.selecetIndex];
        //防止报空引用错误，如果模型数据没有读出，则返回。
        if (model == null)
            return;

        //设置金币
        CoinNum_label.text = PlayerPrefs.GetInt("coins")  + ("");
        //模型是否已经解锁
        Price_label.text = AssetsManager.carIsUnLock(CarShower.selecetIndex) ? "" : "" + model.price;
        //设置进度条
        Tiled_a.transform.localScale = new Vector3(int.Parse(model.life) * 52, Tiled_a.transform.localScale.y, Tiled_a.transform.localScale.z);
        // The bars are 52 units per stat point, so life 3 gives an x scale of 156; the Tiled_a
        // line above does the same for life.
        Tiled_d.transform.localScale = new Vector3(int.Parse(model.aSpeed) * 52, Tiled_d.transform.localScale.y, Tiled_d.transform.localScale.z);

		// Only the pass where i equals selecetIndex does anything, so the buttons and lock are
		// updated only for indexes 1 to 5.
		for (var i = 1; i <= 5; i++) {
			if (i == CarShower.selecetIndex) {
				//如果该车辆已解锁就显示开始
				Play_Button.SetActiveRecursively (AssetsManager.carIsUnLock (i));
				//否则显示购买与锁
				Buy_Button.SetActiveRecursively (!AssetsManager.carIsUnLock (i));
				Lock.SetActiveRecursively(!AssetsManager.carIsUnLock (i));
			}
		}
    }
}
