/*
 * Plays the game's looping music and one-shot effects from six AudioSources, all gated by the
 * static isMusic flag. Update polls Player.gameState every frame to keep the matching loop
 * running, PP calls the effect methods through instance, and Stop_Sounds halts every source.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Static, so one switch covers the whole game; clearing it blocks new playback but leaves
    /// sources that are already playing running until Stop_Sounds.
    /// </summary>
    public static bool isMusic = true;
    public AudioSource Canku;
    public AudioSource ChangeCar;
    public AudioSource PP_Sounds;
    public AudioSource XY_Sounds;
    public AudioSource Main_Bg_Sounds;
    public AudioSource Boom_Sounds;
    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (isMusic == false) {
            return;
        }
        // Runs every frame, so the looping tracks restart as soon as they end; the menu states pick
        // Canku, the play states pick the main track, and other states start neither.
        if (Player.gameState == Constant.State_Loding || Player.gameState == Constant.State_Select || Player.gameState == Constant.State_Main || Player.gameState == Constant.State_Score) {
			instance.CanKu_Play ();
		} else if (Player.gameState == Constant.State_Pause || Player.gameState == Constant.State_Normal || Player.gameState == Constant.State_Gameover || Player.gameState == Constant.State_Ready || Player.gameState == Constant.State_Reset) {
			instance.Main_Bg_Sounds_Play ();
		}
    }

    public static MusicManager instance;

    public void CanKu_Play()
    {
        if (isMusic == false)
        {
            return;
        }
        // The isPlaying check lets Update call this every frame without restarting the track;
        // Main_Bg_Sounds_Play uses the same guard.
        if (Canku.isPlaying == true)
        {
            return;
        }
        Canku.volume = 0.7f;
        Canku.Play();
    }

    public void ChangeCar_Play()
    {
        if (isMusic == false)
        {
            return;
        }
        // The effect methods have no isPlaying check, so each call restarts the clip from its
        // beginning.
        ChangeCar.volume = 0.7f;
        ChangeCar.Play();
    }
    public void PP_Sounds_Play()
    {
		if (isMusic == false) {
			return;
		}
        PP_Sounds.volume = 0.5f;
        PP_Sounds.Play();
    }

    public void XY_Sounds_Play()
    {
        if (isMusic == false)
        {
            return;
        }
        XY_Sounds.volume = 0.2f;
        XY_Sounds.Play();
    }

    public void Main_Bg_Sounds_Play()
    {
        if (isMusic == false)
        {
            return;
        }
        if (Main_Bg_Sounds.isPlaying == true)
        {
            return;
        }
        Main_Bg_Sounds.volume = 0.6f;
        Main_Bg_Sounds.Play();
    }
    public void Boom_Sounds_Play()
    {
        if (isMusic == false)
        {
            return;
        }
        Boom_Sounds.volume = 0.4f;
        Boom_Sounds.Play();
    }

    /// <summary>
    /// Stops all six sources without checking isMusic; Update never stops the old loop when the
    /// state changes, so this is the only stop in this class.
    /// </summary>
    public void Stop_Sounds() {
		Canku.Stop ();
		ChangeCar.Stop ();
		PP_Sounds.Stop ();
		XY_Sounds.Stop ();
		Main_Bg_Sounds.Stop ();
		Boom_Sounds.Stop ();
	}
}
