/*
 * Plays the game end to end through the Game helper. Each test begins with Game.Start, sends UI
 * messages by name, and runs frames with Game.Run or Game.RunUntil. It then checks the statics of
 * Player, PlayerLife, RoadManager and CarShower, which GameUI panels are active, and what was
 * saved to PlayerPrefs. Many tests set those statics or place pooled road pieces directly, so that
 * one rule is seen apart from traffic and fuel drain. The helpers share global state, so the tests
 * rely on the assembly setting that runs them one at a time. The seconds passed to Run give moving
 * screens and cars time to settle.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, played through example's scene.</summary>
public class PlayTests
{
    /// <summary>
    /// Both are read again on every access rather than cached, so they follow a UI or car made
    /// after a restart.
    /// </summary>
    static GameUI UI { get { return GameUI.instance; } }
    static Transform CarTransform { get { return Player.player_car.transform; } }

    [Fact]
    public void StartOpensTheMainMenuWithItsMusicAndSeedsTheSavedData()
    {
        Game.Start();
        Assert.Equal(Constant.State_Main, Player.gameState);
        Assert.True(UI.Main_panel.gameObject.active);
        Assert.False(UI.Select_panel.gameObject.active);
        Assert.True(MusicManager.instance.Canku.isPlaying);
        // On a start with cleared PlayerPrefs the game writes default saved data: an entry per
        // car, three record slots, and a zero in each records row.
        Assert.Equal("car1|1|1|1|1|0|1", PlayerPrefs.GetString("CarModel1"));
        Assert.Equal("car6|6|6|6|6|100000|0", PlayerPrefs.GetString("CarModel6"));
        Assert.Equal(3, PlayerPrefs.GetInt("topNum"));
        Assert.Equal(new[] { "0", "0", "0" }, UI.Score.Select(l => l.text));
    }

    [Fact]
    public void MusicOffStopsEverySoundAndOnPlaysAgain()
    {
        Game.Start();
        // The same button toggles; each press flips Canku and swaps which of Music_On and
        // Music_Off is shown.
        Game.Click("OnMainMusicClick");
        Assert.False(MusicManager.instance.Canku.isPlaying);
        Assert.True(UI.Music_Off.active);
        Assert.False(UI.Music_On.active);
        Game.Click("OnMainMusicClick");
        Assert.True(MusicManager.instance.Canku.isPlaying);
        Assert.True(UI.Music_On.active);
    }

    [Fact]
    public void ExitDialogClosesOnNoAndQuitsSavingPlayerPrefsOnYes()
    {
        Game.Start();
        Game.Click("OnMainCloseClick");
        Assert.True(UI.Exit_panel.gameObject.active);
        Game.Click("OnExitNo");
        Assert.False(UI.Exit_panel.gameObject.active);
        // PLAYERPREFS points saving at a temp file for this click only. The finally clears it
        // before the asserts, so no later test writes there even if the click throws.
        string file = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("PLAYERPREFS", file);
        try
        {
            PlayerPrefs.SetInt("coins", 4321);
            Game.Click("OnExitYes");
        }
        finally { Environment.SetEnvironmentVariable("PLAYERPREFS", null); }
        Assert.True(Application.hasQuit);
        // The coins set just before quitting reach the file, so quitting writes PlayerPrefs out.
        Assert.Contains("4321", File.ReadAllText(file));
        File.Delete(file);
    }

    [Fact]
    public void RateMoreGamesAndGiftOpenTheirAddressesAndAnAd()
    {
        Game.Start();
        // Printed swaps Console.Out while the clicks run, so the opened addresses and the ad
        // request can be matched as text.
        string printed = Game.Printed(() =>
        {
            Game.Click("onMainRateClick");
            Game.Click("onMainMoreClick");
            Game.Click("OnMainGetGift");
        });
        Assert.Contains("OpenURL: market://details?id=com.example.racinggame", printed);
        Assert.Contains("OpenURL: http://moreapps.example/android?language=en&tag=moreapps", printed);
        Assert.Contains("Ad: show full-screen ad for gamestart", printed);
    }

    [Fact]
    public void RecordsScreenShowsTheSavedRecordsAndLeadsBackOrOn()
    {
        Game.Start();
        // checkTop saves a record. The second Start keeps PlayerPrefs, so the records screen must
        // read it back from storage.
        GameConfig.checkTop(500, 5, 50);
        Game.Start(keepPrefs: true);
        Game.Click("OnMainScoreClick");
        Game.Run(2);
        Assert.Equal(Constant.State_Score, Player.gameState);
        Assert.Equal(new[] { "500", "5", "50" }, new[] { UI.Score[0].text, UI.Coin[0].text, UI.Dis[0].text });
        Assert.True(UI.score_Back.active);
        Game.Click("OnScoreMainClick");
        Game.Run(2);
        Assert.Equal(Constant.State_Main, Player.gameState);
        Assert.False(UI.Score_panel.gameObject.active);
        // The records screen is entered again to check its other way out, to the garage.
        Game.Click("OnMainScoreClick");
        Game.Run(2);
        Game.Click("OnScoreSelectClick");
        Game.Run(2);
        Assert.Equal(Constant.State_Select, Player.gameState);
        Assert.True(UI.Select_panel.gameObject.active);
    }

    [Fact]
    public void GarageMovesTheSelectionAndTheCarsAndTheScreenFollows()
    {
        Game.Start();
        Game.Click("OnMainSelectClick");
        Game.Run(2.5f);
        Assert.Equal(Constant.State_Select, Player.gameState);
        // At index 1, Prev leaves the selection where it is.
        Game.Click("OnSelectPrev");
        Assert.Equal(1, CarShower.selecetIndex);
        // Two Next clicks with no frame between them move the selection only once, from 1 to 2.
        Game.Click("OnSelectNext");
        Game.Click("OnSelectNext");
        Assert.Equal(2, CarShower.selecetIndex);
        // After 3.5 s the row has settled: the selected car sits at x 0 and its neighbour 20 to
        // the side. Car 2 shows price 750 and is locked, so Buy is offered and Play is not.
        Game.Run(3.5f);
        Transform show = GameObject.Find("CarShow").transform;
        Assert.Equal(0f, show.FindChild("Car2").localPosition.x);
        Assert.Equal(20f, show.FindChild("Car1").localPosition.x);
        Assert.Equal("750", UI.Price_label.text);
        Assert.Equal(104f, UI.Tiled_a.transform.localScale.x);
        Assert.True(UI.Buy_Button.active && UI.Lock.active);
        Assert.False(UI.Play_Button.active);
        // A swipe of -150 moves to the next car, and +150 moves back.
        Program.Swipe(-150);
        Game.Run(3.5f);
        Assert.Equal(3, CarShower.selecetIndex);
        Assert.Equal("2000", UI.Price_label.text);
        Program.Swipe(150);
        Game.Run(3.5f);
        Assert.Equal(2, CarShower.selecetIndex);
        // Four more Next clicks, each given time to settle, end at index 5.
        for (int i = 0; i < 4; i++)
        {
            Game.Click("OnSelectNext");
            Game.Run(3.5f);
        }
        Assert.Equal(5, CarShower.selecetIndex);
        Game.Click("OnSelectMainClick");
        Game.Run(2);
        Assert.Equal(Constant.State_Main, Player.gameState);
    }

    [Fact]
    public void BuyingACarUnlocksItForItsPriceOnlyWithEnoughCoinsAndItLasts()
    {
        Game.Start();
        // With 1000 coins, buying car 2 for 750 leaves 250, empties the price label and turns Play
        // on. Car 3 costs 2000, so its purchase fails and the coins stay at 250.
        PlayerPrefs.SetInt("coins", 1000);
        Game.Click("OnMainSelectClick");
        Game.Run(2.5f);
        Game.Click("OnSelectNext");
        Game.Run(3.5f);
        Game.Click("OnSelectBuyClick");
        Assert.True(AssetsManager.carIsUnLock(2));
        Assert.Equal(250, PlayerPrefs.GetInt("coins"));
        Assert.True(UI.Play_Button.active);
        Assert.Equal("", UI.Price_label.text);
        Game.Click("OnSelectNext");
        Game.Run(3.5f);
        Game.Click("OnSelectBuyClick");
        Assert.False(AssetsManager.carIsUnLock(3));
        Assert.Equal(250, PlayerPrefs.GetInt("coins"));
        // A restart that keeps PlayerPrefs shows the purchase was saved, and the garage opens on
        // car 2.
        Game.Start(keepPrefs: true);
        Assert.True(AssetsManager.carIsUnLock(2));
        Assert.Equal(2, CarShower.showIndex);
    }

    [Fact]
    public void ContinueSlidesTheChosenCarInAndTheRunStartsAfterThreeSeconds()
    {
        Game.Start();
        Game.Click("OnMainSelectClick");
        Game.Run(2.5f);
        // Continue switches to the loading state at once. After 2 s the chosen car 1 is in the
        // ready state, still short of z 0 between -19.9 and -1, and 3 s later the run begins.
        Game.Click("OnSelectContinueClick");
        Assert.Equal(Constant.State_Loding, Player.gameState);
        Game.Run(2);
        Assert.Equal(Constant.State_Ready, Player.gameState);
        Assert.Equal("PlayerCar_1", Player.player_car.name);
        Assert.InRange(CarTransform.position.z, -19.9f, -1f);
        Game.Run(3);
        Assert.Equal(Constant.State_Normal, Player.gameState);
        // Once driving, the camera follows the car's Ray child and stays 10 behind it on z, to
        // three decimals.
        Assert.Same(CarTransform.FindChild("Ray"), SmoothFollow.target);
        Assert.True(CarTransform.FindChild("WheelColliders").gameObject.active);
        Assert.Equal(SmoothFollow.target.position.z - 10, Camera.mainCamera.transform.position.z, 3);
    }

    [Fact]
    public void DrivingTiltsSidewaysRecyclesTheRoadKeepsTrafficAndTheHudFollows()
    {
        Game.Start();
        Game.Drive();
        // The piece with index 19 is kept before driving, so its later return to the pool can be
        // checked.
        GameObject first = GameObject.FindGameObjectsWithTag("Road_1").First(r => r.GetComponent<SmoothMove>().index == 19);
        // A tilt of -0.5 steers left; one second later the car is near x -10. The tilt to +0.5
        // then straightens it.
        Input.acceleration = new Vector3(-0.5f, 0, 0);
        Game.Run(1);
        Assert.InRange(CarTransform.position.x, -11f, -9f);
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Game.Run(1);
        Input.acceleration = Vector3.zero;
        Game.Run(2);
        Assert.False(first.active);
        Assert.Same(ObjectPool.self.transform, first.transform.parent);
        // Twenty-one more seconds bring the run to about 500 distance and road category 1, with 9
        // pieces of Road_1 and Road_2 present and 4 or 5 traffic cars.
        Game.Run(21);
        Assert.InRange(Player.P_distance, 480f, 520f);
        Assert.Equal(1, RoadManager.instance.RoadCate);
        Assert.Equal(9, new[] { "Road_1", "Road_2" }.Sum(t => GameObject.FindGameObjectsWithTag(t).Length));
        Assert.InRange(GameObject.FindGameObjectsWithTag("AI").Length, 4, 5);
        // The score label lies between the distance less 30 and P_score.
        Assert.InRange(int.Parse(UI.scoreLabel.text), (int)Player.P_distance - 30, (int)Player.P_score);
        Assert.Equal(Player.P_coin.ToString(), UI.coinLabel.text);
        Assert.InRange(UI.Life.fillAmount, 0.1f, 1f);
        // The first stretch is Roads_NUM[0] = 20 pieces, one segment each.
        Assert.True(UI._yellow[RoadManager.instance.ROAD_hasPass - 1].active);
    }

    /// <summary>A traffic car on the centre line ahead of the player, driving along (1) or oncoming (-1).</summary>
    static AI Traffic(string name, float ahead, int direction)
    {
        // Place only positions and activates the pooled object, so the direction and the other
        // field are set afterwards.
        AI ai = Game.Place(name, new Vector3(0, 0.5f, CarTransform.position.z + ahead), direction < 0 ? 180 : 0).GetComponent<AI>();
        ai.directionAi = direction;
        ai.x_Ai_n = 0;
        return ai;
    }

    [Fact]
    public void AStrongerCarKnocksTrafficOutForFuelAndCoinsAndAWeakerOneLosesFuel()
    {
        Game.Start();
        Game.DriveAlone();
        PlayerLife.life = 500;
        // Car 1 against AI_1 knocks it out, and fuel rises from 500 to 550. After 0.6 s there are
        // 5 coins, an explosion, and two objects tagged YOU, which are gone 2 s later while the
        // crash sound plays.
        AI ai = Traffic("AI_1", 15, 1);
        Game.RunUntil(() => ai.Boom_tag, 2);
        Assert.Equal(550, PlayerLife.life);
        Game.Run(0.6f);
        Assert.Equal(5, Player.P_coin);
        Assert.True(GameObject.Find("Boom(Clone)") != null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("YOU").Length);
        Game.Run(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("YOU"));
        Assert.True(MusicManager.instance.XY_Sounds.isPlaying);

        // With this saved entry for car 2, the restarted run drives PlayerCar_2. An oncoming AI_2
        // costs it 100 fuel, 500 to 400, and is not knocked out.
        PlayerPrefs.SetString("CarModel2", "car2|2|2|2|2|750|1");
        Game.Start(keepPrefs: true);
        Game.DriveAlone();
        PlayerLife.life = 500;
        ai = Traffic("AI_2", 40, -1);
        Game.RunUntil(() => PlayerLife.life != 500, 3);
        Assert.Equal("PlayerCar_2", Player.player_car.name);
        Assert.Equal(400, PlayerLife.life);
        Assert.False(ai.Boom_tag);
    }

    [Fact]
    public void AnObstacleCostsFuelOnceUntilResetAndABusSendsTheCarBack()
    {
        Game.Start();
        Game.DriveAlone();
        PlayerLife.life = 500;
        float z = CarTransform.position.z;
        // A Road_2_1 piece 20 ahead carries an obstacle that costs 100 fuel, 500 to 400. Driving
        // over it again from the same z costs nothing until ZhangAi's Zaw_Reset runs; after that
        // it costs 100 again, 400 to 300.
        GameObject piece = Game.Place("Road_2_1", new Vector3(0, 0, z + 20));
        Game.Run(2);
        Assert.Equal(400, PlayerLife.life);
        CarTransform.position = new Vector3(0, 0, z);
        Game.Run(2);
        Assert.Equal(400, PlayerLife.life);
        piece.transform.FindChild("ZhangAi").GetComponent<ResetZAW>().Zaw_Reset();
        CarTransform.position = new Vector3(0, 0, z);
        Game.Run(2);
        Assert.Equal(300, PlayerLife.life);

        // A bus piece takes the place of the next piece laid, as UpdateRoad lays one.
        GameObject laid = GameObject.FindGameObjectsWithTag("Road_1").Where(r => r.transform.FindChild("star").position.z > CarTransform.position.z + 20).OrderBy(r => r.transform.position.z).First();
        // The bus piece goes where the laid piece's star point plus roadPos[1] puts it and takes
        // that piece's index through SetInfo. The laid piece then goes back to the pool.
        GameObject road = Game.Place("Road_1_2", laid.transform.FindChild("star").position + RoadManager.roadPos[1]);
        RoadManager.instance.SetInfo(road, 0, 1, laid.GetComponent<SmoothMove>().index);
        ObjectPool.self.addObject(laid);
        // Only the right bus is left, moved to x 8. The car moves to x 4 so that it drives into
        // the bus.
        road.transform.FindChild("Bus_L").gameObject.SetActiveRecursively(false);
        road.transform.FindChild("Bus_R").localPosition = new Vector3(8, 0, -9);
        CarTransform.position = new Vector3(4, 0, CarTransform.position.z);
        // The bus costs 200 fuel, 300 to 100, and puts the game in the reset state. Within 1.1 s
        // the car is driving again at x 0, 20 behind where it was hit.
        Game.RunUntil(() => Player.gameState == Constant.State_Reset, 4);
        Assert.Equal(100, PlayerLife.life);
        float hitZ = CarTransform.position.z;
        int passed = RoadManager.instance.ROAD_hasPass;
        Game.RunUntil(() => Player.gameState == Constant.State_Normal, 1.1f);
        Assert.Equal(0f, CarTransform.position.x);
        Assert.Equal(hitZ - 20, CarTransform.position.z, 1);
        // Put back on the bus piece itself, the car counts no piece twice.
        Game.RunUntil(() => CarTransform.position.z > hitZ, 2);
        Assert.Equal(passed, RoadManager.instance.ROAD_hasPass);
        // Two more seconds show the bus does not strike again: fuel stays at 100 and the car is
        // more than 10 past the hit.
        Game.Run(2);
        Assert.Equal(Constant.State_Normal, Player.gameState);
        Assert.Equal(100, PlayerLife.life);
        Assert.True(CarTransform.position.z > hitZ + 10);
    }

    [Fact]
    public void PassingAStationWhileLaggingTheRoadRefuelsOnceAndRestartsTheProgressBar()
    {
        Game.Start();
        Game.DriveAlone();
        // With ROAD_hasPass at 6 and Victory_Time_road at 1, a station piece given index 0 is
        // placed 10 ahead of the car.
        RoadManager.instance.ROAD_hasPass = 6;
        RoadManager.instance.Victory_Time_road = 1;
        PlayerLife.life = 300;
        GameObject station = Game.Place("Road_1_4", new Vector3(0, 0.01f, CarTransform.position.z + 10));
        station.GetComponent<SmoothMove>().index = 0;
        Game.Run(0.5f);
        // Passing it adds 500 fuel, 300 to 800. It also sets Victory_Time_player to 1 and restarts
        // ROAD_hasPass at 1, lighting the first bar slot.
        Assert.Equal(800, PlayerLife.life);
        Assert.Equal(1, RoadManager.instance.Victory_Time_player);
        Assert.Equal(1, RoadManager.instance.ROAD_hasPass);
        Assert.True(UI._yellow[0].active);
        // Raising Victory_Time_road to 2 lets the same station refuel again. Fuel goes from 800 to
        // 1000, which is the cap shown in RuleTests, and Victory_Time_player reaches 2.
        RoadManager.instance.Victory_Time_road = 2;
        Game.Run(0.1f);
        Assert.Equal(1000, PlayerLife.life);
        Assert.Equal(2, RoadManager.instance.Victory_Time_player);
    }

    [Fact]
    public void PauseHoldsTheRunAndResumeRestartOrMainLeaveIt()
    {
        Game.Start();
        Game.Drive();
        // Pausing moves the HUD (gamePos1) to x -100000 and holds the car's z and the fuel for 2
        // s. Resuming puts the HUD back at x 0, and the car moves on.
        Game.Click("OnGamePause");
        Assert.Equal(Constant.State_Pause, Player.gameState);
        Assert.True(UI.Pause_panel.gameObject.active);
        Assert.Equal(-100000f, UI.gamePos1.transform.localPosition.x);
        Vector3 held = CarTransform.position;
        int life = PlayerLife.life;
        Game.Run(2);
        Assert.Equal(held.z, CarTransform.position.z);
        Assert.Equal(life, PlayerLife.life);
        Game.Click("OnPauseResum");
        Assert.Equal(Constant.State_Normal, Player.gameState);
        Assert.Equal(0f, UI.gamePos1.transform.localPosition.x);
        Game.Run(0.5f);
        Assert.True(CarTransform.position.z > held.z);

        Game.Click("OnGamePause");
        // Restarting from pause returns to the ready state with score 0 and the car at z 0. It is
        // driving again after 3.1 s.
        Game.Click("OnPauseRestart");
        Assert.Equal(Constant.State_Ready, Player.gameState);
        Assert.Equal(0f, Player.P_score);
        Assert.Equal(0f, CarTransform.position.z);
        Game.Run(3.1f);
        Assert.Equal(Constant.State_Normal, Player.gameState);

        // The car is kept so its destruction can be checked. Unity's == on a destroyed object
        // compares true with null.
        GameObject car = Player.player_car;
        Game.Click("OnGamePause");
        Game.Click("OnPauseMain");
        Game.Run(1);
        Assert.Equal(Constant.State_Select, Player.gameState);
        Assert.False(UI.Pause_panel.gameObject.active);
        Assert.True(car == null);
    }

    [Fact]
    public void EmptyFuelEndsTheRunIntoTheRecordsAndSavedCoinsThenRestartOrGarage()
    {
        Game.Start();
        // Coins start at 7. With fuel at 10 the run ends within 1.02 s, and the 3 run coins are
        // saved for a total of 10; P_other adds nothing. The records' first row matches the over
        // screen.
        PlayerPrefs.SetInt("coins", 7);
        Game.Drive();
        Game.ClearTraffic();
        Player.P_coin = 3;
        Player.P_other = 2;
        PlayerLife.life = 10;
        Game.Run(1.02f);
        Assert.Equal(Constant.State_Gameover, Player.gameState);
        Assert.True(UI.Over_panel.gameObject.active);
        Assert.Equal("3", UI.over_coinLabel.text);
        Assert.Equal(UI.over_scoreLabel.text, UI.Score[0].text);
        Assert.Equal(UI.over_disLabel.text, UI.Dis[0].text);
        Assert.Equal(10, PlayerPrefs.GetInt("coins"));
        Assert.True(GameObject.Find("Boom(Clone)") != null);
        Assert.True(MusicManager.instance.Boom_Sounds.isPlaying);

        // After a restart from game over, score equals distance. The second run's end puts a
        // higher record above the first, and both are above 0.
        Game.Click("OnOverRestart");
        Assert.Equal(Constant.State_Ready, Player.gameState);
        Game.Run(3.1f);
        Assert.Equal(Constant.State_Normal, Player.gameState);
        Assert.Equal(Player.P_distance, Player.P_score);
        PlayerLife.life = 10;
        Game.Run(1.02f);
        Assert.Equal(Constant.State_Gameover, Player.gameState);
        Assert.True(GameConfig.topScoreList[0] > GameConfig.topScoreList[1] && GameConfig.topScoreList[1] > 0);
        Game.Click("OnOverMain");
        Game.Run(1);
        Assert.Equal(Constant.State_Select, Player.gameState);
    }
}
