// The host: does the engine's part. Loads the scene, then reads commands from standard input, one
// a line, and runs frames between them: click NAME, swipe left|right, tilt X, wait S, show, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        string line;
        // The loop stops at the end of standard input, where ReadLine gives null, or once hasQuit
        // is set, either by the quit command or by a script during a frame.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so "  click   Start" gives the words click and Start, and
            // a blank line gives no words and is skipped.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string argument = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click": Click(argument); break;
                // Anything other than left, a missing argument included, swipes right by 150
                // pixels.
                case "swipe": Swipe(argument == "left" ? -150 : 150); break;
                // Only x is set. Car reads it as steer each Update, and in normal play it moves
                // sideways at steer times speed, so tilt 0.5 at speed 20 gives 10 per second.
                case "tilt": Input.acceleration = new Vector3(Number(argument), 0, 0); break;
                // This runs round(seconds / 0.02) frames, so wait 1 runs 50 frames and wait 0.01
                // runs none.
                case "wait": Engine.Run(Number(argument)); break;
                case "show": Console.Write(Show()); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        // Quit saves PlayerPrefs, so reaching the end of input saves just as the quit command
        // does.
        if (!Application.hasQuit) Application.Quit();
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>An NGUI button sends its message to "UI"; then one frame runs.</summary>
    public static void Click(string message)
    {
        // SendMessage calls the method named by message on the components of the UI object, and
        // the one frame after it lets the effects run.
        GameObject.Find("UI").SendMessage(message);
        Engine.Step();
    }

    /// <summary>One finger lands mid-screen, moves by dx pixels, lifts: one frame each.</summary>
    public static void Swipe(float dx)
    {
        var start = new Vector2(Screen.width / 2, Screen.height / 2);
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = start });
        Engine.Step();
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = start + new Vector2(dx, 0) });
        Engine.Step();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = start + new Vector2(dx, 0) });
        Engine.Step();
        // Clearing the touches leaves touchCount at 0, so the Ended touch is not read again on the
        // next frame.
        Input.SetTouches();
    }

    /// <summary>One block of what the screen holds.</summary>
    public static string Show()
    {
        var ui = GameUI.instance;
        var fields = typeof(GameUI).GetFields(BindingFlags.Public | BindingFlags.Instance);
        // This is the name of the first int field of Constant whose value equals Player.gameState;
        // when none is equal it is null and prints as nothing.
        string state = typeof(Constant).GetFields().FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == Player.gameState)?.Name;
        // UILabel fields give one name=text entry, UILabel[] fields give one entry per element,
        // and fields of other types give none.
        string labels = string.Join(" ", fields.SelectMany(f =>
            f.GetValue(ui) is UILabel one ? new[] { one } : f.GetValue(ui) as UILabel[] ?? new UILabel[0]).Select(l => l.name + "=" + l.text));
        string active = string.Join(" ", fields.Select(f => f.GetValue(ui) is UIPanel p ? p.gameObject : f.GetValue(ui) as GameObject)
            .Where(g => g != null && g.activeInHierarchy).Select(g => g.name));
        string traffic = string.Join(" ", GameObject.FindGameObjectsWithTag("AI").Select(g => g.name + g.transform.position));
        string playing = string.Join(" ", typeof(MusicManager).GetFields().Where(f => f.FieldType == typeof(AudioSource))
            .Where(f => ((AudioSource)f.GetValue(MusicManager.instance)).isPlaying).Select(f => f.Name));
        // The casts truncate, so a score of 12.9 shows as 12.
        return "state: " + state + "\n"
            + "life: " + PlayerLife.life + "\n"
            + "run: score " + (int)Player.P_score + ", coins " + Player.P_coin + ", distance " + (int)Player.P_distance + "\n"
            + "saved coins: " + PlayerPrefs.GetInt("coins") + "\n"
            + "car: " + CarShower.selecetIndex + (AssetsManager.carIsUnLock(CarShower.selecetIndex) ? " unlocked" : " locked") + "\n"
            + "labels: " + labels + "\n"
            + "active: " + active + "\n"
            + "player car: " + (Player.player_car ? Player.player_car.transform.position.ToString() : "none") + "\n"
            + "traffic: " + traffic + "\n"
            + "ROAD_hasPass: " + RoadManager.instance.ROAD_hasPass + ", Victory_Time_player: " + RoadManager.instance.Victory_Time_player + "\n"
            + "playing: " + playing + "\n";
    }
}
