/*
 * Checks single rules by calling game methods directly instead of clicking: records and car data
 * in GameConfig, the object pool, the order in which RoadManager lays road categories, AIManager's
 * choice of traffic, collision outcomes, fuel drain and the progress bar. Most tests still call
 * Game.Start for fresh statics and scene, then set fields such as ROAD_hasPass or PlayerLife.life
 * to reach an edge case quickly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the game rests on, where a fault would hide.</summary>
public class RuleTests
{
    [Fact]
    public void GameConfigReadsSavedCarsAndRecordsBackOnALaterStart()
    {
        Game.Start();
        PlayerPrefs.SetString("CarModel3", "car3|3|3|3|3|2000|1");
        PlayerPrefs.SetInt("topScore1", 900);
        // getLocalConfig reloads saved cars without a restart. After checkTop(0, 0, 0) the records
        // read 0, 900, 0, so topScore1 holds the second place and a zero run changes no slot.
        GameConfig.getLocalConfig();
        GameConfig.checkTop(0, 0, 0);
        Assert.True(AssetsManager.carIsUnLock(3));
        Assert.False(AssetsManager.carIsUnLock(2));
        Assert.Equal(3, CarShower.showIndex);
        Assert.Equal("2000", AssetsManager.carData[3].price);
        Assert.Equal(new[] { 0, 900, 0 }, GameConfig.topScoreList.Take(3));
    }

    [Fact]
    public void CheckTopInsertsARunAtItsPlaceAndKeepsTheThreeListsParallel()
    {
        // DeleteAll without Start gives empty records. Four runs are inserted out of order; the
        // 100 run drops off the three slots, and coins and distances move with their scores.
        PlayerPrefs.DeleteAll();
        GameConfig.checkTop(300, 3, 30);
        GameConfig.checkTop(500, 5, 50);
        GameConfig.checkTop(400, 4, 40);
        GameConfig.checkTop(100, 1, 10);
        Assert.Equal(new[] { 500, 400, 300 }, GameConfig.topScoreList.Take(3));
        Assert.Equal(new[] { 5, 4, 3 }, GameConfig.topCoinList.Take(3));
        Assert.Equal(new[] { 50, 40, 30 }, GameConfig.topDisList.Take(3));
        // The key suffix is the slot index: topDis1 is the second distance, 40.
        Assert.Equal(40, PlayerPrefs.GetInt("topDis1"));
    }

    [Theory]
    [InlineData("Road_3_2")]
    [InlineData("Item_Coin")]
    [InlineData("AI_4")]
    public void PoolFilesObjectsByNameAndKeepsTheLastCopy(string name)
    {
        Game.Start();
        var pool = ObjectPool.self;
        // Seven takes give distinct objects. The eighth is not among them, carries the bare name,
        // and is inactive.
        var taken = Enumerable.Range(0, 7).Select(i => pool.getObject(name)).ToList();
        GameObject made = pool.getObject(name);
        Assert.Equal(7, taken.Distinct().Count());
        Assert.DoesNotContain(made, taken);
        Assert.Equal(name, made.name);
        Assert.False(made.active);
        // Returned objects are parented to the pool at z 1000. After two returns, the next take
        // gives an object outside those taken, and only the take after it hands back taken[0].
        pool.addObject(taken[0]);
        pool.addObject(taken[1]);
        Assert.Same(pool.transform, taken[0].transform.parent);
        Assert.Equal(1000f, taken[0].transform.position.z);
        Assert.DoesNotContain(pool.getObject(name), taken);
        Assert.Same(taken[0], pool.getObject(name));
    }

    static IEnumerable<Transform> Pieces()
    {
        // All road pieces of tags Road_1 to Road_4 sorted by z, so First is the rearmost.
        return Enumerable.Range(1, 4).SelectMany(c => GameObject.FindGameObjectsWithTag("Road_" + c))
            .Select(r => r.transform).OrderBy(r => r.position.z);
    }

    [Fact]
    public void RoadCategoriesFollowInOrderWithTheirLengthsAndTheBridgeSequence()
    {
        Game.Start();
        var roads = RoadManager.instance;
        var laid = new List<(int cate, int no)>();
        Transform mirrored = null, entry = null;
        while (laid.Count < 60)
        {
            // Each loop recycles the rearmost piece as the game does and records the category and
            // number it laid. ChangePos_1 is noted at the first bridge piece, and the piece laid
            // with number 1 is noted as well.
            roads.UpdateRoad(Pieces().First().gameObject);
            laid.Add((roads.RoadCate, roads.RoadNo));
            if (roads.RoadCate == 2 && roads.RoadNo == 0 && entry == null) entry = roads.ChangePos_1;
            if (roads.RoadCate == 2 && roads.RoadNo == 1) mirrored = Pieces().Last();
        }
        // Runs of equal categories collapse, so the categories must come 0, 1, 2, 3 in turn. In 60
        // lays there are 11 of category 0 and 15 of category 1.
        int[] categories = laid.Select(l => l.cate).Where((c, i) => i == 0 || c != laid[i - 1].cate).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3 }, categories);
        Assert.Equal(11, laid.Count(l => l.cate == 0));
        Assert.Equal(15, laid.Count(l => l.cate == 1));
        var bridge = laid.Where(l => l.cate == 2).Select(l => l.no).ToArray();
        // The bridge goes 0, 1, ten 2s, 1, 0, 3, and categories 0 to 2 each end on number 3.
        Assert.Equal(new[] { 0, 1 }.Concat(Enumerable.Repeat(2, 10)).Concat(new[] { 1, 0, 3 }), bridge);
        Assert.All(new[] { 0, 1, 2 }, c => Assert.Equal(3, laid.Last(l => l.cate == c).no));
        Assert.Equal(1.5f, entry.localScale.x);
        Assert.Equal(-1.5f, mirrored.localScale.z);
        Assert.Equal("Road_3_1", roads.ChangePos_2.name);
        Assert.Equal(2, roads.Victory_Time_road);
        Assert.Equal(30, roads.ROAD_NUM);
    }

    [Fact]
    public void TrafficCategoryFollowsTheCarAndTheShareOfWeakerTraffic()
    {
        Game.Start();
        // Car index 3 is car 4. After each draw the private rang_tag is read to check the mapping:
        // 0 to 7 gives 0, 8 to 14 gives 1, 15 to 22 gives 2, 23 to 30 gives 3, and above 30 gives
        // 4 or 5.
        Player.player_car = (GameObject)Object.Instantiate(Player._self.Player_cars[3]);
        FieldInfo roll = typeof(AIManager).GetField("rang_tag", BindingFlags.NonPublic | BindingFlags.Instance);
        Player.witch_Car = 4;
        for (int i = 0; i < 300; i++)
        {
            int cate = AIManager.instance.getAiCate(), rang = (int)roll.GetValue(AIManager.instance);
            if (rang <= 30) Assert.Equal(rang <= 7 ? 0 : rang <= 14 ? 1 : rang <= 22 ? 2 : 3, cate);
            else Assert.InRange(cate, 4, 5);
        }
        // With witch_Car at 6, the draw gives 0.
        Player.witch_Car = 6;
        Assert.Equal(0, AIManager.instance.getAiCate());
    }

    /// <summary>Player car level carLevel hits traffic AI_(ai) on its side box; yaw 180 is oncoming.</summary>
    [Theory]
    [InlineData(6, 6, "BF", 0, -200, true, 0)]
    [InlineData(6, 5, "BH", 0, -200, true, 0)]
    [InlineData(5, 4, "L", 0, 0, true, 0)]
    [InlineData(6, 4, "L", 0, 200, true, 1)]
    [InlineData(2, 2, "R", 180, 100, true, 2)]
    [InlineData(2, 2, "BH", 0, -100, false, 0)]
    public void HitsFollowTheLevelsAndTheSideThatWasHit(int carLevel, int ai, string side, float yaw, int fuel, bool knockedOut, int turn)
    {
        // The collision is built by hand, from the car's Body collider to the named side collider
        // of the traffic car. For example, level 6 hitting AI_4 on L gives 500 to 700, rate_tag 1
        // and zha 1 or 2 by the AI's level. Level 2 hitting AI_2 on BH gives 500 to 400 and no
        // knockout.
        Game.Start();
        Player.gameState = Constant.State_Normal;
        Player.player_car = (GameObject)Object.Instantiate(Player._self.Player_cars[carLevel - 1]);
        GameObject traffic = Game.Place("AI_" + ai, new Vector3(0, 0.5f, 10), yaw);
        PlayerLife.life = 500;
        var hit = new Collision
        {
            transform = traffic.transform,
            relativeVelocity = new Vector3(0, 0, 10),
            contacts = new[] { new ContactPoint { point = traffic.transform.position,
                thisCollider = Player.player_car.transform.FindChild("Body").GetComponent<Collider>(),
                otherCollider = traffic.transform.FindChild(side).GetComponent<Collider>() } }
        };
        Player.player_car.SendMessage("OnCollisionEnter", hit);
        AI state = traffic.GetComponent<AI>();
        Assert.Equal(500 + fuel, PlayerLife.life);
        Assert.Equal(knockedOut, state.Boom_tag);
        Assert.Equal(turn, state.rate_tag);
        Assert.Equal(knockedOut && turn != 0 ? (state.Level < 6 ? 1 : 2) : 0, state.zha);
        // A second identical hit on a knocked-out car changes nothing. Otherwise the fuel changes
        // again, for example 400 to 300.
        Player.player_car.SendMessage("OnCollisionEnter", hit);
        Assert.Equal(knockedOut ? 500 + fuel : 500 + 2 * fuel, PlayerLife.life);
    }

    [Fact]
    public void FuelDrainsOneOilCutAWholeSecondIsCappedAndEndsTheRunOnlyAtZero()
    {
        Game.Start();
        Game.Drive();
        Game.ClearTraffic();
        PlayerLife.life = 1500;
        // One step caps 1500 fuel at 1000.
        Engine.Step();
        Assert.Equal(1000, PlayerLife.life);
        // Fuel drains once per whole second: the first drain leaves 980, and 0.96 s later it is
        // still 980. From 40, the next drain leaves 20 and the run goes on; the drain that reaches
        // 0 ends it.
        Game.RunUntil(() => PlayerLife.life < 1000, 1.1f);
        Game.Run(0.96f);
        Assert.Equal(980, PlayerLife.life);
        PlayerLife.life = 40;
        Game.Run(0.06f);
        Assert.Equal(20, PlayerLife.life);
        Assert.Equal(Constant.State_Normal, Player.gameState);
        Game.Run(0.9f);
        Assert.Equal(Constant.State_Normal, Player.gameState);
        Game.RunUntil(() => Player.gameState == Constant.State_Gameover, 0.2f);
    }

    [Fact]
    public void TheProgressBarLightsThePassedShareOfTheStretch()
    {
        Game.Start();
        GameUI ui = GameUI.instance;
        // With ROAD_hasPass at 10, slots 0 to 8 turn blue, slot 9 yellow, and the rest stay off.
        RoadManager.instance.ROAD_hasPass = 10;
        ui.pause_show_way();
        Assert.All(Enumerable.Range(0, 9), i => Assert.True(ui._blue[i].active));
        Assert.True(ui._yellow[9].active && !ui._blue[9].active);
        Assert.All(Enumerable.Range(10, 10), i => Assert.False(ui._yellow[i].active || ui._blue[i].active));
        RoadManager.instance.ROAD_hasPass = 12;
        // Show_way at 12 lights blue 10 and yellow 11 and leaves yellow 9 on.
        ui.Show_way();
        Assert.True(ui._blue[10].active && ui._yellow[11].active && ui._yellow[9].active);
        // With Victory_Time_player at 7, a count of 25 lights yellow up to slot 9 and not slot 10.
        RoadManager.instance.Victory_Time_player = 7;
        RoadManager.instance.ROAD_hasPass = 25;
        ui.pause_show_way();
        Assert.True(ui._yellow[9].active && !ui._yellow[10].active);
        // A count of 1 clears the bar except slot 0.
        RoadManager.instance.ROAD_hasPass = 1;
        ui.pause_show_way();
        Assert.Equal(new[] { 0 }, Enumerable.Range(0, 20).Where(i => ui._yellow[i].active || ui._blue[i].active));
    }
}
