/*
 * Handles the button events of the exit, pause and game-over panels. They write the shared statics
 * of Player, PlayerLife, RoadManager, AI, CarShower and SmoothFollow, and they move
 * GameUI.instance widgets. In-game UI groups are hidden by moving them to x = -100000 and shown
 * again at the local origin, instead of being deactivated. Pausing requires normal play; resume
 * and both restarts put the in-game widgets back and rebuild the progress bar with pause_show_way.
 * The two return-to-menu handlers destroy the player car, reselect CarShower.showIndex and put the
 * camera back on the CanKu2 clip.
 */
using UnityEngine;
public class GameUI_2D : MonoBehaviour
{
    #region 退出界面按钮
    private void OnExitYes()
    {
        // Closing the game is passed to SmoothFollow.
        SmoothFollow._self.OnMainClose();
    }
    private void OnExitNo()
    {
        GameUI.instance.Exit_panel.gameObject.SetActiveRecursively(false);
    }
    #endregion

    #region 游戏界面的按钮
    private void OnGamePause()
    {
        // Ignored unless play is normal, so a second pause, or a pause while ready or over, does
        // nothing.
        if (Player.gameState != Constant.State_Normal)
        {
            return;
        }
        Player.gameState = Constant.State_Pause;
        // The five in-game groups are moved far off-screen rather than deactivated; resume and
        // restart move them back to the origin.
        GameUI.instance.gamePos1.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.gamePos2.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.gamePos3.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.gamePos4.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.gamePos5.transform.localPosition = Vector3.left * 100000f;

        // The pause panel is activated only if it is inactive; after that it is shown by moving
        // pausePos1 to the origin.
        if (!GameUI.instance.Pause_panel.gameObject.active)
        {
            GameUI.instance.Pause_panel.gameObject.SetActiveRecursively(true);
        }
        GameUI.instance.pausePos1.transform.localPosition = Vector3.zero;

		AdunionIns.Instance.ShowFullScreenAdCs ("gamepause");
		AdunionIns.Instance.ShowBannerAdCs (7);

    }

    private void OnPauseMain()
    {
        // Road counters are reset before the player car and AI are reset.
        RoadManager.instance.ResetNum();
        //设置缓存为空
        Destroy(Player.player_car);
        AI.IN_OUT = false;
        // Goes back to the last unlocked car (showIndex, set by getLocalConfig or unlockCar), so a
        // car that was browsed but not bought is not kept.
        CarShower.selecetIndex = CarShower.showIndex;
        Player.witch_Car = CarShower.selecetIndex;
        Debug.LogError("CarShower.showIndex" + CarShower.showIndex);
        Debug.LogError("CarShower.selecetIndex" + CarShower.selecetIndex);
        CarShower.instance.tweenCar(0f);
        CarShower.instance.initCars();

        // Full life on the 0 to 1000 scale that GameUI displays.
        PlayerLife.life = 1000;
        Car.instance.steer = 0;
        Player._self.ReStartAI();
        Player._self.ReStartRoad();
        Player._rest = true;
        Player.gameState = Constant.State_Select;
        MusicManager.instance.Stop_Sounds();

        GameObject.FindGameObjectWithTag("MainCamera").transform.camera.fieldOfView = 25f;
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation.Play("CanKu2");
        SmoothFollow.btn_tag = 3;
        // The CanKu2 clip jumps to 0.99 seconds and plays at normal speed.
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation["CanKu2"].time = (0.99f);
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation["CanKu2"].speed = (1f);
        // Only the pause panel is hidden here; the in-game groups stay where pausing moved them.
        GameUI.instance.Pause_panel.gameObject.SetActiveRecursively(false);

        AdunionIns.Instance.ShowBannerAdCs(7);
    }

    private void OnPauseResum()
    {
        // Returns straight to normal play, with no ready phase.
        Player.gameState = Constant.State_Normal;
        GameUI.instance.gamePos1.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos2.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos3.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos4.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos5.transform.localPosition = Vector3.zero;

        GameUI.instance.Life_2.gameObject.active = false;
		GameUI.instance.pausePos1.transform.localPosition = Vector3.left * 100000f;

        // pause_show_way rebuilds every marker, because Show_way only switches markers on.
        GameUI.instance.pause_show_way();
        AdunionIns.Instance.CloseBannerAdCs();
    }

    private void OnPauseRestart()
    {
        RoadManager.instance.ResetNum();
        // The run counters are zeroed so the restarted run scores from nothing. The car goes back
        // to the world origin, and the state becomes ready rather than normal.
        Player.P_distance = 0f;
        Player.P_time = 0f;
        Player.P_score = 0f;
        Player.P_coin = 0;
        Player.P_other = 0;
        PlayerLife.life = 1000;
        Car.instance.steer = 0;

        AI.IN_OUT = false;
        Player.player_car.transform.position = Vector3.zero;
        Player.player_car.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Player._self.ReStartAI();
        Player._self.ReStartRoad();
        Player._rest = true;
        GameUI.instance.gamePos1.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos2.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos3.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos4.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos5.transform.localPosition = Vector3.zero;

        GameUI.instance.Life_2.gameObject.active = false;
		GameUI.instance.pausePos1.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.pause_show_way();
        Player.gameState = Constant.State_Ready;

        AdunionIns.Instance.CloseBannerAdCs();
    }
    #endregion

    #region 游戏结束界面的按钮
    /// <summary>
    /// Same return-to-menu steps as OnPauseMain, except that it hides the game-over group by moving
    /// over_Pos1 off-screen.
    /// </summary>
    private void OnOverMain()
    {
        RoadManager.instance.ResetNum();
        //设置缓存为空
        Destroy(Player.player_car);
        AI.IN_OUT = false;
        CarShower.selecetIndex = CarShower.showIndex;
        Player.witch_Car = CarShower.selecetIndex;
        Debug.LogError("CarShower.showIndex" + CarShower.showIndex);
        Debug.LogError("CarShower.selecetIndex" + CarShower.selecetIndex);
        CarShower.instance.tweenCar(0f);
        CarShower.instance.initCars();

        PlayerLife.life = 1000;
        Car.instance.steer = 0;
        Player._self.ReStartAI();
        Player._self.ReStartRoad();
        Player._rest = true;
        Player.gameState = Constant.State_Select;
        MusicManager.instance.Stop_Sounds();

        GameObject.FindGameObjectWithTag("MainCamera").transform.camera.fieldOfView = 25f;
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation.Play("CanKu2");
        SmoothFollow.btn_tag = 3;
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation["CanKu2"].time = (0.99f);
        GameObject.FindGameObjectWithTag("MainCamera").transform.GetComponent<SmoothFollow>().animation["CanKu2"].speed = (1f);
        GameUI.instance.over_Pos1.transform.localPosition = Vector3.left * 100000f;

        AdunionIns.Instance.ShowBannerAdCs(7);
    }
    private void OnOverRestart()
    {
        // Unlike OnPauseRestart, this handler does not zero Player.P_distance, P_time, P_score,
        // P_coin or P_other.
        RoadManager.instance.ResetNum();
        Player.gameState = Constant.State_Ready;
        PlayerLife.life = 1000;
        Car.instance.steer = 0;
        AI.IN_OUT = false;
        Player.player_car.transform.position = Vector3.zero;
        Player.player_car.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        Player._self.ReStartAI();
        Player._self.ReStartRoad();
        Player._rest = true;

        // Game_panel is reactivated only if it is inactive.
        if (!GameUI.instance.Game_panel.gameObject.active)
        {
            GameUI.instance.Game_panel.gameObject.SetActiveRecursively(true);
        }
        GameUI.instance.gamePos1.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos2.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos3.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos4.transform.localPosition = Vector3.zero;
        GameUI.instance.gamePos5.transform.localPosition = Vector3.zero;

        GameUI.instance.Life_2.gameObject.active = false;
		GameUI.instance.over_Pos1.transform.localPosition = Vector3.left * 100000f;
        GameUI.instance.pause_show_way();

        AdunionIns.Instance.CloseBannerAdCs();
    }
    #endregion

}
