// The start's Resources: every asset src/ loads (location 00_00, track pieces, obstacles, items, obstacle
// sets, both mission systems, GUI and wardrobe assets, the particle, the localization file), as plain
// placeholder prefabs registered with Engine.RegisterResource.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class World
{
    /// <summary>
    /// The index of a persona scales its mission targets: Captain multiplies by 1 and Diver by 4.
    /// </summary>
    public static readonly string[] Personas = { "Captain", "Sailor", "Fisher", "Diver" };
    /// <summary>
    /// The two folders the Core missions are registered under.
    /// </summary>
    static readonly string[] CoreMissionPaths = { "CoreMissions/Goals", "CoreMissions/Side" };
    const string Loc = "Locations/00_00/";
    /// <summary>
    /// Holds the foot decal prefab made in GuiAndLooks.
    /// </summary>
    static GameObject FootDecal;

    static GameObject Prefab(string path, string name = null)
    {
        // The prefab's name is the last path part, so "Locations/00_00/Terrain/Turn_Left" is named
        // "Turn_Left". A path without "/" keeps the whole string.
        var g = Engine.NewPrefab(name ?? path.Substring(path.LastIndexOf('/') + 1));
        Engine.RegisterResource(path, g);
        return g;
    }
    static T Item<T>(GameObject g, EObjectType type, Vector3 center, Vector3 size, bool trigger = true, string tag = null) where T : ObjectBase
    {
        if (tag != null) g.tag = tag;
        // Only types falling between MONEY and CRASHER in enum order get the item layer.
        if (type >= EObjectType.MONEY && type <= EObjectType.CRASHER) g.layer = ItemLayer;
        var o = g.AddComponent<T>();
        o.ObjectType = type;
        Box(g, center, size, trigger);
        return o;
    }

    public static void RegisterResources()
    {
        // The localization text is registered first, before any prefab.
        var loc = new TextAsset(ReadLocalization()) { name = "Localization" };
        Engine.RegisterResource("Localization", loc);

        var lb = Prefab(Loc + "00_00").AddComponent<LocationBase>();
        // Each location asks for between 3 and 6 terrain parts and has a terrain distance of 100.
        lb.MinTerrianParts = 3; lb.MaxTerrainParts = 6; lb.TerrainDistance = 100;
        TrackPieces();
        Obstacles();
        Items();
        ObstacleSets();
        MBaseMissions();
        CoreMissions();
        GuiAndLooks();
    }

    static string ReadLocalization()
    {
        // Walks up from the program folder and reads the first file found. At each level,
        // Resources/ is checked before src/Resources/.
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            foreach (var f in new[] { "Resources/Localization.txt", "src/Resources/Localization.txt" })
                if (File.Exists(Path.Combine(d.FullName, f))) return File.ReadAllText(Path.Combine(d.FullName, f));
        Debug.LogWarning("Localization.txt not found");
        // With no file found, the warning is logged and the localization is registered with empty
        // text.
        return "";
    }

    // Straight pieces are 100 long around their pivot; turn pieces carry the curve from the old heading
    // onto the new straight, which LocationBase lays 70 aside and 30 ahead of the turn's pivot.
    static void TrackPieces()
    {
        foreach (var n in new[] { "Terrain_01", "Terrain_02" })
        {
            var t = Prefab(Loc + "Terrain/" + n);
            t.layer = GroundLayer;
            // The box is 1 high centred at -0.5, so its top lies at y 0, and it spans z -50 to 50
            // around the pivot.
            Item<TerrainBase>(t, EObjectType.TERRAIN, V(0, -0.5f, 0), V(10, 1, 100), false);
        }
        foreach (var (n, s) in new[] { ("Turn_Right", 1), ("Turn_Left", -1) })
        {
            var t = Prefab(Loc + "Terrain/" + n);
            t.layer = GroundLayer;
            // For a right turn (s = 1), the box spans x -6 to 26 and z -50 to 36. A left turn
            // mirrors x.
            Item<TerrainBase>(t, EObjectType.TERRAIN_TURN, V(s * 10, -0.5f, -7), V(32, 1, 86), false);
            var bz = t.AddComponent<Bezier>();
            // The curve and its trigger start 14 past the pivot: the straight before the turn (ending
            // 50 behind the pivot) has left the location volume (60 behind the player) by then, so
            // it is dropped while the turn is pending, as LocationBase expects.
            bz.P0 = V(0, 0, 14); bz.P1 = V(0, 0, 30); bz.P2 = V(s * 20, 0, 30);
            // The length is computed here from the control points rather than stored as a
            // constant.
            bz.length = CurveLength(bz);
            var trig = Go("TurnTrigger", t.transform, V(0, 0, 14));
            var tt = trig.AddComponent<TurnTrigger>();
            // Turning right gives +90 degrees and Switch 1; turning left gives -90 and -1.
            tt.IsRotate = s * 90; tt.Switch = s; tt.Line = bz;
            Box(trig, V(0, 1, 0), V(12, 4, 2), true);
        }
    }

    // As the editor measured it (Bezier.OnDrawGizmos): the polyline through CurveCount points.
    static float CurveLength(Bezier b)
    {
        float len = 0;
        Vector3 Q(float t) => (1 - t) * (1 - t) * b.P0 + 2 * (1 - t) * t * b.P1 + t * t * b.P2;
        // Sums chord lengths between CurveCount points evenly spaced in t. With 2 points it would
        // give |P2 - P0| = sqrt(20² + 16²), about 25.6, and a count of 1 or less gives 0.
        for (int i = 1; i < b.CurveCount; i++) len += (Q(i / (b.CurveCount - 1f)) - Q((i - 1) / (b.CurveCount - 1f))).magnitude;
        return len;
    }

    static void Obstacles()
    {
        var barrier = Prefab(Loc + "Obtacles/Barrier");
        // The barrier box spans y 0 to 1. Its jump trigger sits higher, at y 2.3 to 3.7.
        Item<ObjectBase>(barrier, EObjectType.OBSTACLE, V(0, 0.5f, 0), V(2.6f, 1, 1), true, "Obtacle");
        var jump = Go("JumpTrigger", barrier.transform);
        jump.AddComponent<ObstacleTrigger>().Type = ObstacleTrigger.ETriggerType.JUMP;
        Box(jump, V(0, 3, 0), V(2.6f, 1.4f, 1), true);

        Item<ObjectBase>(Prefab(Loc + "Obtacles/Wall"), EObjectType.OBSTACLE, V(0, 2, 0), V(2.6f, 4, 1), true, "Obtacle");

        var bar = Prefab(Loc + "Obtacles/LowBar");
        // The bar spans y 1.5 to 3 across the full 9-wide track. Its slide trigger lies 1.5 ahead,
        // at y 0 to 1.
        Item<ObjectBase>(bar, EObjectType.OBSTACLE_CAN_SLIDE, V(0, 2.25f, 0), V(9, 1.5f, 1), true, "Obtacle");
        var slide = Go("SlideTrigger", bar.transform, V(0, 0, 1.5f));
        slide.AddComponent<ObstacleTrigger>().Type = ObstacleTrigger.ETriggerType.GLIDE;
        Box(slide, V(0, 0.5f, 0), V(9, 1, 0.5f), true);

        var cart = Prefab(Loc + "Obtacles/Cart");
        var mo = Item<MovingObtacle>(cart, EObjectType.OBSTACLE, V(0, 1, 0), V(2.6f, 2, 3), true, "Obtacle");
        // The Idle and Run clip names set on the cart match the names given to Anim.
        mo.Anim = Anim(cart, ("Idle", 1), ("Run", 1));
        mo.Idle = "Idle"; mo.Run = "Run";

        // These names match the decoration prefabs that each set's DecorateAsyncLoader lists.
        foreach (var n in new[] { "Tree", "Rock" }) Look(Prefab(Loc + "Objects/" + n), new Material { name = n });
    }

    static void Items()
    {
        // One Coin sound at 0.3 is shared by all five bananas.
        var coin = Sound("Coin", 0.3f);
        var bananas = Prefab("Items/BananContainer");
        for (int i = 0; i < 5; i++)
        {
            // The five bananas sit 2 apart at z 0 to 8, each with its own unit trigger.
            var mi = Item<MoneyItem>(Go("Banana" + i, bananas.transform, V(0, 1, i * 2)), EObjectType.MONEY, Zero, V(1, 1, 1));
            mi.Sound = coin;
        }
        Item<MagnitItem>(Prefab("Items/MagnitContainer"), EObjectType.MAGNET, V(0, 1, 0), V(1, 1, 1));
        Item<CrusherItem>(Prefab("Items/CrushContainer"), EObjectType.CRASHER, V(0, 1, 0), V(1, 1, 1));
        Item<IncreaseItem>(Prefab("Items/IncreaseContainer"), EObjectType.INCREASER, V(0, 1, 0), V(1, 1, 1));
    }

    // Each set: a trigger box over its length (it leaves the location volume as a whole), named points
    // that AsyncLoader fills one a frame, and roadside decoration points.
    static void ObstacleSets()
    {
        // Points are (prefab, x, z), with lanes at x -3, 0 and 3. The prefab names match the names
        // Prefab gave the registered obstacles and items.
        Set("Set_Barrier", 30, ("Barrier", 0, 10), ("BananContainer", -3, 0), ("BananContainer", 3, 0));
        Set("Set_Slide", 30, ("LowBar", 0, 15), ("BananContainer", 0, 0));
        Set("Set_Walls", 40, ("Wall", -3, 10), ("Wall", 3, 25), ("BananContainer", 0, 0), ("BananContainer", 0, 30));
        Set("Set_Cart", 60, ("Barrier", -3, 20), ("BananContainer", 3, 5), ("Cart", 3, 55));
        Set("Set_Coins", 20, ("BananContainer", -3, 0), ("BananContainer", 0, 5), ("BananContainer", 3, 10));
    }

    static void Set(string name, float length, params (string prefab, float x, float z)[] points)
    {
        var g = Prefab("ObtacleSet/" + name);
        var set = g.AddComponent<ObtacleSet>();
        set.EndPoint = length;
        // The trigger is centred at length/2, so it covers z 0 to length.
        Box(g, V(0, 1.5f, length / 2), V(9, 3, length), true);
        int i = 0;
        foreach (var (p, x, z) in points)
        {
            // Names run "Point0_Barrier", "Point1_BananContainer" and so on, with i counting up
            // through the set.
            var pt = Go("Point" + i++ + "_" + p, g.transform, V(x, 0, z));
            set.AsyncObjects.Add(new AsyncLoader.AsyncObject { PrefabName = p, Point = pt.transform });
            // Cart points are also listed as moving obstacles.
            if (p == "Cart") set.MovingObtacles.Add(pt);
        }
        // Its name "Checkpoint" is the triggerName that the RunToPoint3 Core mission counts.
        var cp = Go("Checkpoint", g.transform, V(0, 0, length));
        cp.AddComponent<ObstacleTrigger>().Type = ObstacleTrigger.ETriggerType.OTHER;
        Box(cp, V(0, 2, 0), V(9, 4, 0.5f), true);
        var decor = Go("Decor", g.transform);
        var dl = decor.AddComponent<DecorateAsyncLoader>();
        dl.ObjectPrefabs = new[] { "Tree", "Rock" };
        dl.Count = 2;
        // Four decoration points at x ±7, 5 in from each end: Set_Cart (length 60) gets z 5 and
        // 55.
        foreach (var (x, z) in new[] { (-7f, 5f), (7f, 5f), (-7f, length - 5), (7f, length - 5) })
            dl.AsyncObjects.Add(new DecorateAsyncLoader.DecorateObject { Point = Go("DecorPoint", decor.transform, V(x, 0, z)).transform });
    }

    // The new missions: under Missions/<persona>, one prefab of every MBaseMission type per persona,
    // the targets growing with the persona's rank.
    static readonly (Type type, string key, string icon, int need, bool reset)[] MTypes =
    {
        (typeof(MCollectCoins), "m_collect_coins", "icon_coins", 50, false),
        (typeof(MCollectCrashers), "m_collect_crashers", "icon_crasher", 1, false),
        (typeof(MCollectIncreasers), "m_collect_increasers", "icon_multiplier", 1, false),
        (typeof(MCollectMagnets), "m_collect_magnets", "icon_magnet", 1, false),
        (typeof(MCollectPoints), "m_collect_points", "icon_points", 1000, true),
        (typeof(MCollectWithMagnet), "m_collect_with_magnet", "icon_magnet", 10, false),
        (typeof(MDestroyObtacles), "m_destroy_obtacles", "icon_crasher", 2, false),
        (typeof(MSpendMeters), "m_spend_meters", "icon_run", 500, false),
        (typeof(MSpendMoney), "m_spend_money", "icon_shop", 100, false),
        (typeof(MUseJump), "m_use_jump", "icon_jump", 5, false),
        (typeof(MUseRise), "m_use_rise", "icon_rise", 1, false),
        (typeof(MUseSlide), "m_use_slide", "icon_slide", 5, false),
    };

    static void MBaseMissions()
    {
        for (int p = 0; p < Personas.Length; p++)
            foreach (var (type, key, icon, need, reset) in MTypes)
            {
                // Drops the first letter of the type name, so MCollectCoins becomes
                // "Missions/Captain/CollectCoins". Twelve types for four personas gives 48
                // prefabs.
                var name = type.Name.Substring(1);
                var m = (MBaseMission)Prefab("Missions/" + Personas[p] + "/" + name).AddComponent(type);
                m.Persona = Personas[p]; m.DescriptionKey = key; m.IconName = icon;
                // For example, the Fisher (p = 2) collect-coins target is 50 × 3 = 150.
                m.NeedValue = need * (p + 1); m.ResetOnEnd = reset;
            }
    }

    // The Core missions (AbstractMission) under MissionManager.missionPaths, and the location's holder:
    // a goal person and two persons of side missions.
    static void CoreMissions()
    {
        AbstractMission Core<T>(string folder, string name, string person, bool goal, string key, string icon, string progress, Action<T> set) where T : AbstractMission
        {
            var m = Prefab("CoreMissions/" + folder + "/" + name).AddComponent<T>();
            m.personName = person; m.isGoal = goal; m.Key = key; m.iconSpriteName = icon;
            // The message text reuses the localization key. set then fills the fields that belong
            // to that mission type.
            m.progressText = progress; m.messageText = key;
            set(m);
            return m;
        }
        var goals = new[]
        {
            Core<MissionRunMetres>("Goals", "GoalRun1000", "Captain", true, "core_run_metres", "icon_run", "Run 1000 m", m => m.metersCount = 1000),
            Core<MissionCollectMoney>("Goals", "GoalMoney300", "Captain", true, "core_collect_money", "icon_coins", "Collect 300 coins", m => m.moneyCount = 300),
        };
        var sailor = new[]
        {
            Core<MissionRunMetresNotBonus>("Side", "RunNoBonus300", "Sailor", false, "core_run_no_bonus", "icon_run", "Run 300 m without boosters", m => m.metersCount = 300),
            Core<MissionCollectBonus>("Side", "CollectMagnets2", "Sailor", false, "core_collect_bonus", "icon_magnet", "Pick up 2 magnets", m => { m.needBonusCount = 2; m.itemName = "MagnitContainer"; m.isOneRace = false; }),
            Core<MissionJumpOver>("Side", "JumpOver5", "Sailor", false, "core_jump_over", "icon_jump", "Jump over 5 barriers", m => { m.needJumpOverCount = 5; m.triggerName = "JumpTrigger"; }),
            Core<MissionRunMetresOneRace>("Side", "RunOneRace500", "Sailor", false, "core_run_one_race", "icon_run", "Run 500 m in one race", m => m.metersCount = 500),
        };
        var fisher = new[]
        {
            Core<MissionGlide>("Side", "Glide5", "Fisher", false, "core_glide", "icon_slide", "Slide under 5 bars", m => { m.needGlideCount = 5; m.triggerName = "SlideTrigger"; }),
            Core<MissionRise>("Side", "Rise3", "Fisher", false, "core_rise", "icon_rise", "Rise again 3 times", m => m.needRiseCount = 3),
            Core<MissionCollision>("Side", "Collide3", "Fisher", false, "core_collision", "icon_crasher", "Hit 3 obstacles", m => m.needCollisionCount = 3),
            Core<MissionRunUpToPoint>("Side", "RunToPoint3", "Fisher", false, "core_run_to_point", "icon_run", "Reach 3 checkpoints", m => { m.needPointCount = 3; m.triggerName = "Checkpoint"; }),
        };
        var holder = Prefab("MissionSet/00_00").AddComponent<HolderMissions>();
        holder.locationName = "00_00";
        var captain = new HolderMissions.Person { name = "Captain", missions = goals };
        holder.persons = new[] { captain, new HolderMissions.Person { name = "Sailor", missions = sailor }, new HolderMissions.Person { name = "Fisher", missions = fisher } };
        // The goal person is the same Person object as the first entry of persons.
        holder.goalPerson = captain;
    }

    static void GuiAndLooks()
    {
        // The mission card GuiMissionProgressController adds: slides in on the root, moves up on "Up".
        var card = Prefab("GuiElements/MissionProgress");
        var gmp = card.AddComponent<GuiMissionProgress>();
        var show = card.AddComponent<TweenPosition>();
        // Slides the card in from 400 to the left in 0.4 s. The tween starts disabled.
        show.from = V(-400, 0, 0); show.to = Zero; show.duration = 0.4f; show.enabled = false;
        var up = Go("Up", card.transform);
        var upT = up.AddComponent<TweenPosition>();
        // The "Up" tween starts disabled, and its target is not set here.
        upT.duration = 0.4f; upT.enabled = false;
        gmp.showTweener = show; gmp.upTweener = upT; gmp.isShowProgress = true;
        gmp.countLabel = Go("Count", up.transform).AddComponent<UILabel>();
        gmp.textLebel = Go("Text", up.transform).AddComponent<UILabel>();
        gmp.textLebel.text = "Mission complete"; // the card's own caption; AddMissionProgress writes over it
        gmp.iconSprite = Go("Icon", up.transform).AddComponent<UISprite>();
        gmp.progressSprite = Go("Progress", up.transform).AddComponent<UISprite>();

        foreach (MainPlayerParameters.EHats h in Enum.GetValues(typeof(MainPlayerParameters.EHats)))
            if (h != MainPlayerParameters.EHats.NONE) Look(Prefab("Hats/" + h), new Material { name = "Hat_" + h });
        foreach (MainPlayerParameters.EDress d in Enum.GetValues(typeof(MainPlayerParameters.EDress)))
            if (d != MainPlayerParameters.EDress.NONE) Engine.RegisterResource("Dress/" + d, new Texture2D(64, 64) { name = d.ToString() });

        var flash = Prefab("Cartoon FX/CFX Prefabs (Mobile)/Misc/CFXM_Flash");
        // The flash prefab carries an AutoDestruction with TimeToDestroy 1.
        flash.AddComponent<AutoDestruction>().TimeToDestroy = 1;
        FootDecal = Prefab("Decals/FootDecal");
        Look(FootDecal, new Material { name = "Foot" });
    }
}
