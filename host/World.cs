// The start's world part (engine side, not game logic): builds the Preloader scene and the world half of
// "MainMenu" (player, camera, track machinery, missions) with placeholder art, wiring fields as the scene
// files would, and registers every asset the game asks Resources for (World.Resources.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class World
{
    // What the GUI side may need to wire or look at.
    public static GameObject Player, Model, CameraObject, Controlling, ExplodePrefab;
    public static MissionController MissionController;
    public static MMissionNotificator Notificator;
    public static Manager Manager;
    public static ConsoleLogger Logger;

    // Layers as the project's settings name them. The magnet's trigger meets only ItemLayer (the
    // project's layer collision matrix, set in LayerSettings).
    public const int GroundLayer = 8, MagnetLayer = 9, ItemLayer = 10, IgnoreRaycast = 2;

    public static void LayerSettings()
    {
        for (int l = 0; l < 32; l++)
            if (l != ItemLayer) Physics.IgnoreLayerCollision(MagnetLayer, l);
    }
    static readonly Vector3 Zero = Vector3.zero;

    // A child is parented first, so inside a prefab it is an asset before any component is added.
    static GameObject Go(string name, Transform parent = null, Vector3 pos = default, string tag = null, int layer = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = pos;
        if (tag != null) g.tag = tag;
        g.layer = layer;
        return g;
    }
    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        var b = g.AddComponent<BoxCollider>();
        b.center = center; b.size = size; b.isTrigger = trigger;
        return b;
    }
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    static AudioClip Sound(string n, float len = 1) => new AudioClip { name = n, length = len };
    static Animation Anim(GameObject g, params (string name, float len)[] clips)
    {
        var a = g.AddComponent<Animation>();
        foreach (var (n, l) in clips) a.AddClip(new AnimationClip { name = n, length = l }, n);
        return a;
    }
    static Renderer Look(GameObject g, Material m)
    {
        var r = g.AddComponent<Renderer>();
        r.sharedMaterial = m;
        return r;
    }

    public static void BuildPreloader()
    {
        LayerSettings();
        Go("Preloader").AddComponent<Preloader>();
        Go("FacebookController").AddComponent<FacebookController>();
        Go("Flurry").AddComponent<FlurryInit>();
    }

    public static void BuildMainMenuWorld()
    {
        // SaveSystem first: MainPlayerParameters reads the saved wardrobe in its Awake.
        Go("SaveSystem").AddComponent<SaveSystem>();

        BuildPlayer(out var hatPoint, out var body);

        var mppGo = Go("MainPlayerParameters");
        var mpp = mppGo.AddComponent<MainPlayerParameters>();
        mpp.Boosters = new List<Booster>();
        foreach (EBoosterType t in Enum.GetValues(typeof(EBoosterType)))
            mpp.Boosters.Add(new Booster { Type = t, Level = 0, Values = new[] { 5f, 7f, 9f, 11f, 13f, 15f } });
        mpp.DressItem = body.sharedMaterial;
        mpp.HatPoint = hatPoint;

        var lc = Go("LocationConstructor").AddComponent<LocationConstructor>();
        lc.LocationsName = new List<string> { "00_00" };
        lc.CurrentLocationName = "00_00";

        var om = Go("ObtacleManager").AddComponent<ObtacleManager>();
        om.ObtacleCount = 10; om.DistanceBetweenObtacles = 10; om.MinimumToGenerate = 70; // the longest set plus the gap: a retry always fits

        var psGo = Go("PlayerSpeedController");
        var ps = psGo.AddComponent<PlayerSpeedController>();
        ps.startSpeed = 12; ps.startIncreaseSpeed = 0.5f; ps.minIncreaseSpeed = 0.5f; ps.maxSpeed = 24; ps.boostUpdateObject = psGo;

        Go("CrasherController").AddComponent<CrasherController>();
        Go("IncreaserController").AddComponent<IncreaserController>();

        var music = Go("Music");
        var m = music.AddComponent<Music>();
        music.AddComponent<AudioSource>();
        m.MainMenuTheme = Sound("MainMenuTheme", 120);
        m.LocationThemes = new[] { Sound("LocationTheme1", 120), Sound("LocationTheme2", 120) };
        m.Effects = Go("Effects", music.transform).AddComponent<AudioSource>();
        Go("SoundController").AddComponent<SoundController>().musicObject = music;

        var mm = Go("MMissionsManager").AddComponent<MMissionsManager>();
        mm.QuestsPath = new List<string>(Personas);
        BuildNotificator();

        Go("MissionManager").AddComponent<MissionManager>().missionPaths = CoreMissionPaths;
        // messageObject (GuiMissionMessage) and missionWindows are GUI: the GUI side sets them before Awake.
        MissionController = Go("MissionController").AddComponent<MissionController>();
        MissionController.maxNumShowMissions = 3;

        var np = Go("NextPeerPlayersController");
        var npc = np.AddComponent<NextPeerPlayersController>();
        var other = Go("OtherPlayer", np.transform);
        Look(Go("Body", other.transform, V(0, 1, 0)), new Material { name = "OtherPlayer" });
        other.SetActive(false);
        npc.PlayerPrefab = other;

        Manager = Go("Manager").AddComponent<Manager>(); // FPSLabel: set by the GUI side
        Logger = Go("ConsoleLogger").AddComponent<ConsoleLogger>();
        Logger.Identificator = "log";
        var sc = Go("ScreenCapture").AddComponent<ScreenCapture>();
        sc.path = Application.persistentDataPath + "/"; sc.imageName = "screenshot";

        // The swipe surface: NGUI sends Press/Release (UIButtonMessage-style) and OnDrag to it.
        Controlling = Go("Controlling", null, Zero, null, 31);
        Controlling.AddComponent<Controlling>();
        Box(Controlling, Zero, V(2000, 2000, 1), false);
        foreach (var (trig, fn) in new[] { (UIButtonMessage.Trigger.OnPress, "Press"), (UIButtonMessage.Trigger.OnRelease, "Release") })
        {
            var bm = Controlling.AddComponent<UIButtonMessage>();
            bm.target = Controlling; bm.trigger = trig; bm.functionName = fn;
        }
    }

    static void BuildPlayer(out Transform hatPoint, out Renderer body)
    {
        Player = Go("Player", null, Zero, "Player", IgnoreRaycast);
        var cc = Player.AddComponent<CharacterController>();
        cc.center = V(0, 1, 0); cc.height = 2; cc.radius = 0.4f;
        Player.AddComponent<CharacterCollision>();
        var mp = Player.AddComponent<MainPlayer>();
        var pcc = Player.AddComponent<PlayerConversionController>();

        Model = Go("Model", Player.transform);
        var animator = Model.AddComponent<Animator>();
        animator.stateLength = 0.7f;
        Model.AddComponent<Receiver>();
        var dc = Model.AddComponent<PlayerDecalController>();
        dc.LeftFoot = Go("LeftFoot", Model.transform, V(-0.2f, 0, 0)).transform;
        dc.RightFoot = Go("RightFoot", Model.transform, V(0.2f, 0, 0)).transform;
        dc.FootDecal = FootDecal;
        hatPoint = Go("HatPoint", Model.transform, V(0, 2.1f, 0)).transform;
        body = Look(Go("Body", Model.transform, V(0, 1, 0)), new Material { name = "Dress" });

        var lo = Go("LocationObject", Player.transform, Zero, "LocationObject", IgnoreRaycast);
        // Tall enough that a jump does not lift it off the terrain (which would recycle the piece underfoot).
        Box(lo, V(0, 1, -25), V(14, 20, 70), true);

        var shadow = Go("Shadow", Player.transform, V(0, 0.1f, 0));
        shadow.transform.localScale = V(10, 10, 1); // a quad; PlayerShadow shrinks x and y by 6 a unit of height
        Look(shadow, new Material { name = "Shadow", color = new Color(0, 0, 0, 0.5f) });
        shadow.AddComponent<PlayerShadow>().raycastMask = 1 << GroundLayer;

        var magnet = Go("Magnit", Player.transform, Zero, null, MagnetLayer);
        magnet.AddComponent<MagnitController>();
        Box(magnet, V(0, 1, 4), V(10, 4, 12), true);

        ExplodePrefab = Go("Explode");
        ExplodePrefab.AddComponent<AutoDestruction>().TimeToDestroy = 1;
        Anim(ExplodePrefab, ("Explode", 1));
        ExplodePrefab.SetActive(false);

        mp.controller = cc; mp.PlayerAnimator = animator; mp.Model = Model;
        mp.ExplodePrefab = ExplodePrefab; mp.ExplodeSound = Sound("Explode");
        mp.Gravity = 40; mp.Speed = 12; mp.JumpPower = 14; mp.LerpPosition = 10;
        mp.MoveAngle = Vector2.up;
        mp.PlayerState = MainPlayer.EPlayerState.IDLE_IN_MAIN_MENU;

        CameraObject = Go("Main Camera", null, V(0, 3, -8), "MainCamera");
        CameraObject.AddComponent<Camera>().fieldOfView = 80;
        var pc = CameraObject.AddComponent<PlayerCamera>();
        pc.target = Player.transform;
        pc.distance = 8; pc.height = 4; pc.heightDamping = 2; pc.rotationDamping = 3;
        pc.NeedDistance = 8; pc.DistDamp = 1; pc.RotateSmooth = 3;

        // The sun eases in depth toward the player for its first 2 s (FollowToObject), then stays.
        var sun = Go("Sun", null, V(20, 30, -40));
        sun.AddComponent<FollowToObject>().target = Player.transform;

        pcc.cameraSmoothFollow = pc;
        pcc.playerOrientObject = Model;
        pcc.cameraPositionInMenu = V(2, 2.5f, 5); pcc.cameraRotationInMenu = V(10, 200, 0);
        pcc.cameraRotationInGame = V(15, 0, 0);
        pcc.playerPositionInMenu = Zero; pcc.playerRotationInMenu = V(0, 180, 0);
        pcc.playerRotationInGame = Zero; pcc.playerPositionInDefault = Zero;
        pcc.playerAngleWhenDie = V(-90, 0, 0); pcc.playerPositionInDie = V(0, 0.3f, 0);
        pcc.CameraPoritionInCustomize = V(1.5f, 2, 3.5f); pcc.CameraRotationInCustomize = V(10, 200, 0);
        pcc.PlayerRotationInCustomize = V(0, 160, 0);

        // The crab chases behind the player and pushes the camera back while it shows.
        var crabGo = Go("Crab", Player.transform, V(0, 0, -3));
        var crab = crabGo.AddComponent<Crab>();
        crab.Controller = pc; crab.Smooth = 1; crab.TimeToShow = 5; crab.TimeToWait = 5;
        crab.CrabAnimation = new Animation[3];
        for (int i = 0; i < 3; i++) crab.CrabAnimation[i] = Anim(Go("Crab" + (i + 1), crabGo.transform, V(i - 1, 0, -i)), ("Walk", 1));
    }

    static void BuildNotificator()
    {
        var go = Go("MissionNotificator");
        Notificator = go.AddComponent<MMissionNotificator>();
        var panel = Go("Notification", go.transform);
        Notificator.Notificator = Anim(panel, ("MissionDescription", 3));
        Notificator.IconSprite = Go("NotifyIcon", panel.transform).AddComponent<UISprite>();
        Notificator.DescriptionText = Go("NotifyDescription", panel.transform).AddComponent<UILabel>();
        Notificator.CompleteText = Go("NotifyComplete", panel.transform).AddComponent<UILabel>();
    }
}
