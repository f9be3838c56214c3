using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as a phone would and plays it through example's scene.</summary>
static class Game
{
    static readonly FieldInfo localData = typeof(GameConfig).GetField("localData", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly string[] cars = (string[])((string[])localData.GetValue(null)).Clone();

    /// <summary>A fresh start: statics as a new process has them, PlayerPrefs cleared unless kept, one frame run.</summary>
    public static void Start(bool keepPrefs = false)
    {
        localData.SetValue(null, cars.Clone());
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        Player.gameState = Constant.State_Main;
        Player.P_score = Player.P_distance = Player.P_time = 0;
        Player.P_coin = Player.P_other = 0;
        Player.witch_Car = 5;
        CarShower.selecetIndex = CarShower.showIndex = 1;
        GameUI.showSelectUi = false;
        MusicManager.isMusic = true;
        SmoothFollow.btn_tag = 1;
        AI.IN_OUT = false;
        Application.hasQuit = false;
        UnityEngine.Random.seed = 7;
        Scene.Load();
        Engine.exceptions = 0;
        Engine.Step();
    }

    public static void Run(float seconds)
    {
        Engine.Run(seconds);
        Assert.Equal(0, Engine.exceptions);
    }

    /// <summary>Frames until the condition holds, at most the given seconds.</summary>
    public static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Time.deltaTime && !condition(); i++) Engine.Step();
        Assert.True(condition());
        Assert.Equal(0, Engine.exceptions);
    }

    public static void Click(string message)
    {
        Program.Click(message);
        Assert.Equal(0, Engine.exceptions);
    }

    /// <summary>From the menu through the garage into a run, until the car drives.</summary>
    public static void Drive()
    {
        Click("OnMainSelectClick");
        Run(2);
        Click("OnSelectContinueClick");
        Run(5);
        Assert.Equal(Constant.State_Normal, Player.gameState);
    }

    /// <summary>No other traffic: spawning stops and the cars go back to the pool.</summary>
    public static void ClearTraffic()
    {
        AIManager.instance.AiCount = 0;
        Player._self.ReStartAI();
    }

    /// <summary>Into a run with no traffic and no fuel drain, so each change of fuel is the one tested.</summary>
    public static void DriveAlone()
    {
        Drive();
        ClearTraffic();
        Player.player_car.GetComponent<Car>().Oil_cut = 0;
    }

    /// <summary>A pooled object set active at a place, as the game's managers do.</summary>
    public static GameObject Place(string name, Vector3 position, float yaw = 0)
    {
        GameObject obj = ObjectPool.self.getObject(name);
        obj.transform.position = position;
        obj.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        obj.SetActiveRecursively(true);
        return obj;
    }

    /// <summary>What the game printed (logs, addresses opened, ads) while the action ran.</summary>
    public static string Printed(Action action)
    {
        TextWriter old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); } finally { Console.SetOut(old); }
        return text.ToString();
    }
}
