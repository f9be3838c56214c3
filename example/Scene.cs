// The scene as the engine would load it: only the objects that the scripts look up, reference or
// clone, named and tagged as they expect, with blank placeholder art (plain boxes, empty textures).
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Engine.Load clears the old scene and holds back Awake while Build runs. Awake and Start run
    /// on active non-prefab behaviours only afterwards, so fields set after AddComponent are
    /// already in place when Awake runs.
    /// </summary>
    public static void Load() { Engine.Load(Build); }

    /// <summary>
    /// The parent is set before localPosition, so local is relative to the parent; with no parent
    /// the object is a root at that position.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 local, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        return g;
    }

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false)
    {
        var box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// This is a Boom carrier marked as a prefab. It stays outside the scene and is only cloned, as
    /// Car does with AIManager.boom 3 units above the car.
    /// </summary>
    static GameObject Effect(string name)
    {
        var g = Engine.Prefab(new GameObject(name));
        g.AddComponent<Boom>();
        return g;
    }

    static void Build()
    {
        var camera = Make("Main Camera", null, new Vector3(0, 5, -10), "MainCamera");
        camera.AddComponent<Camera>();
        var animation = camera.AddComponent<Animation>();
        animation.AddClip("CanKu", 2f, (1f, "Stop_score"), (2f, "Stop_select"));
        animation.AddClip("CanKu2", 1f, (1f, "Stop_select"));
        animation.AddClip("CanKu3", 1f, (1f, "end"));
        var follow = camera.AddComponent<SmoothFollow>();
        follow.distance = 10;
        follow.height = 5;
        follow.Main_camera = camera;
        follow.Ngui_camera = Make("UI Camera", null, Vector3.zero);
        follow.Ngui_camera.AddComponent<Camera>();

        // Program.Click finds this object by the name UI.
        BuildUI(Make("UI", null, Vector3.zero));
        Make("Player", null, Vector3.zero);

        var manager = Make("Manager", null, Vector3.zero);
        var cars = new GameObject[6];
        // Six player car prefabs, Player_Car_1 to Player_Car_6, go into Player_cars in this order.
        for (int i = 0; i < 6; i++) cars[i] = PlayerCar(i);
        manager.AddComponent<Player>().Player_cars = cars;
        manager.AddComponent<PlayerLife>();
        var music = manager.AddComponent<MusicManager>();
        // Each AudioSource field of MusicManager gets its own child of Manager, named after the
        // field. Program.Show lists the playing sources by these same field names.
        foreach (var f in typeof(MusicManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(music, Make(f.Name, manager, Vector3.zero).AddComponent<AudioSource>());

        var items = manager.AddComponent<Item_Manager>();
        items.coin_tag = Engine.Prefab(new GameObject("GoldSprite"));
        items.coin_tag.AddComponent<GoldSprite>().coinSprite = new Texture { width = 32, height = 32 };
        items.oil_tag = Engine.Prefab(new GameObject("OilSprite"));
        items.oil_tag.AddComponent<OilSprite>().oilSprite = new Texture { width = 32, height = 32 };

        var yan = Engine.Prefab(new GameObject("Yan2"));
        var traffic = new GameObject[6];
        for (int i = 0; i < 6; i++) traffic[i] = TrafficCar(i, yan);
        var ai = manager.AddComponent<AIManager>();
        ai.Ai = traffic;
        ai.AiCount = 5;
        ai.boom = Effect("Boom");

        // Piece i has category i / 4 and number i % 4, so i = 6 gives Road_2_3.
        var pieces = new GameObject[16];
        var templates = Make("Road", null, Vector3.zero);
        var roads = manager.AddComponent<RoadManager>();
        roads._Road = new GameObject[16];
        for (int i = 0; i < 16; i++)
        {
            pieces[i] = RoadPiece(i / 4, i % 4);
            // Each prefab is also cloned into the scene under Road at z = i * 40 (piece 15 at z
            // 600) and renamed to drop (Clone). Because loading is on, its Awake waits for Load.
            var template = (GameObject)UnityEngine.Object.Instantiate(pieces[i], new Vector3(0, 0, i * 40), Quaternion.identity);
            template.name = pieces[i].name;
            template.transform.parent = templates.transform;
            roads._Road[i] = template;
        }
        roads.Roads_NUM = new[] { 20, 30, 30, 40, 40, 50 };

        var pool = manager.AddComponent<ObjectPool>();
        // Ranges exclude their end: 0..4 is pieces 0 to 3, all of category 0, so each pool list
        // gets exactly one category.
        pool.prefabsRoad_1 = pieces[0..4];
        pool.prefabsRoad_2 = pieces[4..8];
        pool.prefabsRoad_3 = pieces[8..12];
        pool.prefabsRoad_4 = pieces[12..16];
        pool.prefabs_AI = traffic;
        pool.prefabs_Item = new[] { Item("Item_Oil_1", "YOU"), Item("Item_Oil_2", "YOU"), Item("Item_Coin", "COIN") };

        // The showroom stands at z -200, apart from the road templates laid from z 0 to 600.
        var show = Make("CarShow", null, new Vector3(0, 0, -200));
        show.AddComponent<CarShower>();
        for (int i = 1; i <= 6; i++)
            Make("Wheel", Make("Car" + i, show, Vector3.zero), new Vector3(1, 0, 1.5f)).AddComponent<Carshow_luntai>();
    }

    /// <summary>Every widget field of GameUI gets a placeholder child named after it.</summary>
    static void BuildUI(GameObject ui)
    {
        var gameUI = ui.AddComponent<GameUI>();
        ui.AddComponent<GameUI_2D>();
        // Only public instance fields are filled, which is the same set that Program.Show reads.
        foreach (FieldInfo f in typeof(GameUI).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(UILabel[]))
            {
                // A UILabel[] field gets three labels named after the field plus 0, 1 or 2.
                var labels = new UILabel[3];
                for (int i = 0; i < 3; i++) labels[i] = Make(f.Name + i, ui, Vector3.zero).AddComponent<UILabel>();
                f.SetValue(gameUI, labels);
            }
            else if (f.FieldType == typeof(GameObject[]))
            {
                // A GameObject[] field gets twenty plain children, numbered 0 to 19 in the same
                // way.
                var marks = new GameObject[20];
                for (int i = 0; i < 20; i++) marks[i] = Make(f.Name + i, ui, Vector3.zero);
                f.SetValue(gameUI, marks);
            }
            else
            {
                // Every other field gets a child too, but a field of a type not listed below keeps
                // its value, and that child stays unreferenced.
                var child = Make(f.Name, ui, Vector3.zero);
                if (f.FieldType == typeof(GameObject)) f.SetValue(gameUI, child);
                else if (f.FieldType == typeof(UIPanel)) f.SetValue(gameUI, child.AddComponent<UIPanel>());
                else if (f.FieldType == typeof(UILabel)) f.SetValue(gameUI, child.AddComponent<UILabel>());
                else if (f.FieldType == typeof(UIFilledSprite)) f.SetValue(gameUI, child.AddComponent<UIFilledSprite>());
            }
        }
    }

    /// <summary>
    /// Road_(category+1)_(number+1): 40 long along +z, a surface 32 wide with its top at y 0, named
    /// JYZ on a category's closing piece. RoadManager lays each piece from its own star, so a piece
    /// that is scaled or mirrored stays joined only when star and end lie 20 either side of its
    /// root. The bus piece, never scaled, has its root 2 short of its end instead: buses stand 9
    /// behind the root, so a car put back 20 after hitting one is still on this piece and
    /// SmoothFollow counts no piece twice.
    /// </summary>
    static GameObject RoadPiece(int category, int number)
    {
        var root = Engine.Prefab(Make("Road_" + (category + 1) + "_" + (number + 1), null, Vector3.zero, "Road_" + (category + 1)));
        root.AddComponent<SmoothMove>();
        // Only Road_1_2, the bus piece, is shifted. Its star is at z -38 and its end at z 2, and
        // the surface box is centred at -18, so it spans exactly star to end.
        float shift = category == 0 && number == 1 ? -18 : 0;
        Make("star", root, new Vector3(0, 0, shift - 20));
        Make("end", root, new Vector3(0, 0, shift + 20));
        // Number 3, the last piece of each category, names its surface JYZ. Every surface is
        // tagged Road, and each root is tagged Road_1 to Road_4.
        var surface = Make(number == 3 ? "JYZ" : "Surface", root, Vector3.zero, "Road");
        // A centre y of -0.5 with height 1 puts the top at y 0, and a width of 32 spans x -16 to
        // 16.
        Box(surface, new Vector3(0, -0.5f, shift), new Vector3(32, 1, 40));
        surface.AddComponent<ColliderFriction>().frictionValue = 1f;
        // Only Road_1_2 gets the two buses. Each is a 10 by 3 by 3 box raised 1.5, so its bottom
        // sits at the root's height.
        if (category == 0 && number == 1)
        {
            foreach (var side in new[] { "Bus_L", "Bus_R" })
            {
                var bus = Make(side, root, Vector3.zero);
                bus.AddComponent<Bus>();
                Box(bus, new Vector3(0, 1.5f, 0), new Vector3(10, 3, 3));
            }
        }
        // Road_2_1 to Road_2_3 each get tiewang and a ZhangAi obstacle 10 ahead of the root: a
        // 2-unit cube with a Rigidbody and add_Oil -100.
        if (category == 1 && number < 3)
        {
            Make("tiewang", root, Vector3.zero);
            var obstacle = Make("ZhangAi", root, new Vector3(0, 0, 10), "ZhangAi");
            obstacle.AddComponent<ResetZAW>().add_Oil = -100;
            obstacle.AddComponent<Rigidbody>();
            Box(obstacle, new Vector3(0, 1, 0), new Vector3(2, 2, 2));
        }
        return root;
    }

    /// <summary>Traffic AI_(i+1): boxes L, R, BF and BH around the body, four wheel colliders.</summary>
    static GameObject TrafficCar(int i, GameObject yan)
    {
        var root = Engine.Prefab(Make("AI_" + (i + 1), null, Vector3.zero, "AI"));
        root.AddComponent<Rigidbody>();
        var ai = root.AddComponent<AI>();
        root.AddComponent<ChangeRoad>();
        // Level and Oil_Make grow with i: AI_3 (i = 2) has Level 5 and Oil_Make 150, and AI_6 has
        // Level 11 and Oil_Make 300.
        ai.Level = 1 + 2 * i;
        ai.Oil_Make = 50 * (i + 1);
        ai.yan = yan;
        ai.centerOfMass = Make("centerOfMass", root, new Vector3(0, 0.3f, 0)).transform;
        ai.BlackCar = Make("BlackCar", root, Vector3.zero);
        // The side boxes are 0.2 thick and centred at x ±1.1, so each spans 1.0 to 1.2 out from
        // the middle. BF and BH do the same at z ±2.1.
        Box(Make("L", root, Vector3.zero), new Vector3(-1.1f, 0.5f, 0), new Vector3(0.2f, 1, 4));
        Box(Make("R", root, Vector3.zero), new Vector3(1.1f, 0.5f, 0), new Vector3(0.2f, 1, 4));
        Box(Make("BF", root, Vector3.zero), new Vector3(0, 0.5f, 2.1f), new Vector3(2, 1, 0.2f));
        Box(Make("BH", root, Vector3.zero), new Vector3(0, 0.5f, -2.1f), new Vector3(2, 1, 0.2f));
        ai.AI_wheels = Wheels(root, 0);
        return root;
    }

    static WheelCollider[] Wheels(GameObject car, float y)
    {
        var wheels = new WheelCollider[4];
        for (int k = 0; k < 4; k++)
        {
            // k picks x by parity and z by half: 0 is (-0.9, 1.4), 1 is (0.9, 1.4), 2 is (-0.9,
            // -1.4) and 3 is (0.9, -1.4), with +z the direction Car drives.
            wheels[k] = Make("Wheel" + k, car, new Vector3(k % 2 == 0 ? -0.9f : 0.9f, y, k < 2 ? 1.4f : -1.4f)).AddComponent<WheelCollider>();
            wheels[k].radius = 0.4f;
            wheels[k].suspensionDistance = 0.2f;
        }
        return wheels;
    }

    /// <summary>Player car i+1: Ray inside the body box, WheelColliders, Wheels and Body children.</summary>
    static GameObject PlayerCar(int i)
    {
        var root = Engine.Prefab(Make("Player_Car_" + (i + 1), null, Vector3.zero, "Player"));
        root.AddComponent<Rigidbody>();
        var car = root.AddComponent<Car>();
        car.speed = 20;
        car.Oil_cut = 20;
        car.gailv = 0.5f;
        car._Level = i + 1;
        var pp = root.AddComponent<PP>();
        pp._trans = new[] { Make("Front", root, new Vector3(0, 0.5f, 3)).transform };
        pp.huohua = Effect("huohua");
        // Ray sits at y 1, inside the body box, which spans y 0 to 1.5.
        Make("Ray", root, new Vector3(0, 1, 0));
        // The colliders sit under a WheelColliders child, which Car finds by that name and
        // switches back on during normal play.
        var colliders = Wheels(Make("WheelColliders", root, Vector3.zero), 0.3f);
        var wheels = Make("Wheels", root, Vector3.zero);
        for (int k = 0; k < 4; k++)
            Make("Wheel" + k, wheels, colliders[k].transform.localPosition).AddComponent<NewWheelPosition>().WheelCol = colliders[k];
        Box(Make("Body", root, Vector3.zero), new Vector3(0, 0.75f, 0), new Vector3(2, 1.5f, 4));
        return root;
    }

    static GameObject Item(string name, string tag)
    {
        var item = Engine.Prefab(Make(name, null, Vector3.zero, tag));
        // Every item, the coin included, gets Item_Oil_2, and the coin also gets Coin.
        item.AddComponent<Item_Oil_2>();
        if (name == "Item_Coin") item.AddComponent<Coin>();
        item.AddComponent<Rigidbody>();
        // This makes a trigger cube of side 1 at the item's origin.
        Box(item, Vector3.zero, Vector3.one, true);
        return item;
    }
}
