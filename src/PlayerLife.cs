/*
 * Drains the shared static life value while the player drives, and ends the run when life is used
 * up. In State_Normal or State_Reset, LateUpdate subtracts the car's Oil_cut once per whole second
 * and caps life at 1000. When life is at or below zero, checkGameOver fills the game-over labels,
 * records top results, saves coins, clears the run totals and switches to State_Gameover.
 */
using UnityEngine;

public class PlayerLife : MonoBehaviour {
    public static int life = 1000;

    private float time_tag;
    public static float pause_tag;

    void Awake() {
        life = 1000;
        pause_tag = 0;
    }

    void LateUpdate() {
        if (Player.gameState == Constant.State_Normal || Player.gameState == Constant.State_Reset) {
            time_tag += Time.deltaTime;
            // time_tag is set back to 0 rather than reduced by 1, so whatever part of the frame
            // ran past each second is dropped.
            if (time_tag >= 1) {
                time_tag = 0;
                if (life <= 0) {
                    return;
                }
                life -= Player.player_car.transform.GetComponent<Car>().Oil_cut;
            }
            // The cap matters because pickups elsewhere add to life, for example 500 at a junction
            // piece in SmoothFollow or add_Oil in ResetZAW.
            if (life >= 1000) {
                life = 1000;
            }
            checkGameOver();
        }
    }

    //游戏GameOver
    void checkGameOver() {
        if (life <= 0) {
            AdunionIns.Instance.ShowFullScreenAdCs("gamestart");
            AdunionIns.Instance.ShowBannerAdCs(7);

            GameUI.instance.changeSelect();
            life = 1000;
            Car.instance.boom_tag = true;
            GameUI.instance.over_coinLabel.text = "" + Player.P_coin;
            GameUI.instance.over_disLabel.text = "" + (int)Player.P_distance;
            GameUI.instance.over_scoreLabel.text = "" + (int)Player.P_score;
            // The labels and checkTop read the Player totals here, so they must run before those
            // totals are zeroed below.
            GameConfig.checkTop((int)Player.P_score, Player.P_coin, (int)Player.P_distance);
            GameUI.instance.setData();
            Player.savePlayerCoin();
            Player.P_score = 0;
            Player.P_coin = 0;
            Player.P_other = 0;
            Player.P_distance = 0;
            Player.P_time = 0f;
            Player.gameState = Constant.State_Gameover;
            if (!GameUI.instance.Over_panel.gameObject.active) {
                GameUI.instance.Over_panel.gameObject.SetActiveRecursively(true);
            }
            GameUI.instance.over_Pos1.transform.localPosition = Vector3.zero;
            GameUI.instance.gamePos1.transform.localPosition = Vector3.left*100000;
            GameUI.instance.gamePos2.transform.localPosition = Vector3.left * 100000;
            GameUI.instance.gamePos3.transform.localPosition = Vector3.left * 100000;
            GameUI.instance.gamePos4.transform.localPosition = Vector3.left * 100000;
            GameUI.instance.gamePos5.transform.localPosition = Vector3.left * 100000;
           
        }
    }
}
