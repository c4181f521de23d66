// The NGUI side of the "MainMenu" scene, built in code as the scene file would hold it: UIRoot and
// the layer-31 UI camera, WindowsController with its windows (named as GetWindow asks), each wired
// with the widgets its script reads, the buttons (UIButtonMessage to the method the code names,
// UserData where the handler reads it), the cell prefabs, the HUD columns and the fades.
using System;
using UnityEngine;

/// <summary>
/// Builds the whole NGUI tree of the MainMenu scene from code; Starter registers BuildMainMenuGui
/// for that scene right after World.BuildMainMenuWorld. Every object it makes goes on layer 31
/// through Go or Prefab.
/// </summary>
public static class Gui
{
    /// <summary>
    /// The WindowsController object, read by Open as the target of every ShowWindow button. It is
    /// assigned partway through BuildMainMenuGui, so Open only gets a real target when called after
    /// that assignment. Each new build overwrites it.
    /// </summary>
    static GameObject wcGo;

    /// <summary>
    /// Runs after the world part of the scene is built. The Find calls at the end therefore reach
    /// MissionController, Manager and MMissionNotificator when the world holds them.
    /// </summary>
    public static void BuildMainMenuGui()
    {
        var root = Go("UI Root", null);
        root.AddComponent<UIRoot>();
        var camGo = Go("Camera", root.transform);
        camGo.AddComponent<Camera>();
        camGo.AddComponent<UICamera>();

        // The windows made by Win below become children of this object. Show later lists these
        // direct children as the open windows.
        wcGo = Go("WindowsController", root.transform);
        var wc = wcGo.AddComponent<WindowsController>();
        // This mask sets only bit 31, the same layer that Go and Prefab put on every GUI object.
        wc.guiMask = 1 << 31;
        var wct = wcGo.transform;

        // Fades over everything: fade (dims under popups) and fadeAll (full black between scenes).
        var fade = Go("Fade", root.transform, false);
        fade.AddComponent<UITexture>();
        fade.AddComponent<BoxCollider>();
        Off(fade.AddComponent<TweenColor>());
        var fadeAll = Go("FadeAll", root.transform);
        fadeAll.AddComponent<UITexture>();
        fadeAll.AddComponent<BoxCollider>();
        wc.fade = fade;
        wc.fadeAll = fadeAll;

        // Main menu, with the money window inside it.
        var mm = Win<MainMenuWindow>(wct, "MainMenu", false);
        Label(mm, "title", "Main menu");
        Label(mm, "best_label", "Best score");
        // Of the three menu labels, only the score label is handed to the window script. The title
        // and caption are static text.
        mm.bestScoreLabel = Label(mm, "best_score", "0");
        Button(mm, "btn_play", wcGo, "PrepareGame", "Play");
        // Each Open button sends ShowWindow to the WindowsController object and carries its target
        // ScreenState in a UserData component on the button.
        Open(mm, "btn_settings", ScreenState.SETTINGS, "Settings");
        Open(mm, "btn_missions", ScreenState.MISSIONS, "Missions");
        Open(mm, "btn_shop", ScreenState.SHOP, "Shop");
        Open(mm, "btn_locations", ScreenState.LOCATIONS, "Locations");
        Open(mm, "btn_top", ScreenState.TOP, "Leaderboard");
        Open(mm, "btn_customize", ScreenState.CUSTOMIZE, "Wardrobe");
        Button(mm, "btn_tournament", wcGo, "ShowNextPeer", "Tournament");
        // Because Money is a child of MainMenu, it is active in the hierarchy only while MainMenu
        // is. MissionsWindow also gets a reference to it below.
        var moneyGo = Go("Money", mm.transform);
        var money = moneyGo.AddComponent<MoneyWindow>();
        money.isPopup = true; money.useFadeUnder = false;
        // An empty tween array, so the money panel has no slide-in of its own. Windows built by
        // Win each get exactly one slide-in tween.
        money.tweens = new TweenPosition[0];
        money.moneyLabel = Label(money, "money", "0");
        money.crystalLabel = Label(money, "crystals", "0");
        // Both scale tweens are disabled at creation, so the labels stay still until a tween is
        // started.
        money.moneyTween = Off(money.moneyLabel.gameObject.AddComponent<TweenScale>());
        money.crystalTween = Off(money.crystalLabel.gameObject.AddComponent<TweenScale>());
        // The plus button targets the money object itself, so PressedAddMoney is looked up on
        // MoneyWindow.
        Button(money, "btn_add_money", moneyGo, "PressedAddMoney", "+");

        // In-game HUD.
        var ig = Win<InGameWindow>(wct, "Ingame", false);
        ig.scoreLable = Label(ig, "score", "0");
        ig.moneyLable = Label(ig, "coins", "0");
        ig.multiplierLabel = Label(ig, "multiplier", "");
        // The pause button targets the in-game window, so the window's own script handles Pause.
        Button(ig, "btn_pause", ig.gameObject, "Pause", "||");

        // Settings.
        var st = Win<SettingsWindow>(wct, "Settings", true);
        Label(st, "title", "Settings");
        // These sprite-name pairs let the settings script swap each button's icon between two
        // states.
        st.soundOnSpriteName = "sound_on"; st.soundOffSpriteName = "sound_off";
        st.facebookLoginSpriteName = "fb_login"; st.facebookLogoutSpriteName = "fb_logout";
        // Called without text, so Button adds no child named "Label". The sound texts are built as
        // separately named labels, and Show lists them under those names.
        var bs = Button(st, "btn_sound", st.gameObject, "ToggleSound");
        st.soundSprite = Sprite(bs.transform, "icon");
        st.soundMainText = Label(bs.transform, "sound_text", "");
        var bf = Button(st, "btn_facebook", st.gameObject, "LoginWithFacebook");
        st.facebookSprite = Sprite(bf.transform, "icon");
        st.FacebookMainText = Label(bf.transform, "facebook_text", "");
        st.FacebookDescriptionText = Label(bf.transform, "facebook_desc", "");
        Back(st, "btn_settings_back");

        // Missions window (the AbstractMission system): mission and goal grids inside scroll views.
        var ms = Win<MissionsWindow>(wct, "Missions", true);
        Label(ms, "title", "Missions");
        // Only the goal scroll view is kept on the window. The mission scroll view just parents
        // the mission grid.
        var mPanel = Go("MissionPanel", ms.transform); mPanel.AddComponent<UIScrollView>();
        ms.missionGrid = Go("MissionGrid", mPanel.transform).AddComponent<UIGrid>();
        var gPanel = Go("GoalPanel", ms.transform);
        ms._goalDragPanel = gPanel.AddComponent<UIScrollView>();
        ms.goalGrid = Go("GoalGrid", gPanel.transform).AddComponent<UIGrid>();
        // One prefab builder serves both cell kinds. The flag drops the name label and skip button
        // for goal cells (see MissionCell).
        ms.missionCellPrefab = MissionCell("MissionCell", false);
        ms.goalCellPrefab = MissionCell("GoalCell", true);
        ms.completeText = Label(ms, "complete", "");
        ms.multiplierSlider = Slider(ms.transform, "multiplier_bar");
        ms.multiplierSprite = Sprite(ms.transform, "multiplier_icon");
        ms.multiplierLabel = Label(ms, "multiplier", "");
        // Shares the MoneyWindow built inside MainMenu rather than making a second one.
        ms.moneyWindow = money;
        ms.completedAllGoalsLabel = Label(ms, "goals_done", "All goals completed");
        ms.goalNameLabel = Label(ms, "goal_name", "");
        ms.CompleteProgressText = Label(ms, "complete_progress", "");
        Back(ms, "btn_missions_back");

        // Shop: tab 0 boosters (upgrade checks), tab 1 coin and crystal packs.
        var sh = Win<ShopWindow>(wct, "Shop", true);
        Label(sh, "title", "Shop");
        var tab0 = Button(sh, "btn_tab_boosters", sh.gameObject, "TabButtonPressed", "Boosters");
        // The tab index in UserData matches the position in tabButtons and tabRoots: 0 is the
        // boosters tab and 1 is the packs tab.
        tab0.AddComponent<UserData>().intValue = 0;
        var tab1 = Button(sh, "btn_tab_coins", sh.gameObject, "TabButtonPressed", "Coins");
        tab1.AddComponent<UserData>().intValue = 1;
        sh.tabButtons = new[] { tab0.AddComponent<UIImageButton>(), tab1.AddComponent<UIImageButton>() };
        var boosters = Go("Boosters", sh.transform);
        // Packs starts inactive while Boosters is active, so the boosters tab is the one visible
        // on first opening.
        var packs = Go("Packs", sh.transform, false);
        sh.tabRoots = new[] { boosters, packs };
        // Three slots, filled in the loop with the same sliders that each BoosterCheck gets as its
        // Progress.
        sh.BoosterProgress = new UISlider[3];
        string[] bn = { "magnet", "crasher", "multiplier" };
        for (int i = 0; i < 3; i++)
        {
            var cg = Go("booster_" + bn[i], boosters.transform);
            var bc = cg.AddComponent<BoosterCheck>();
            // The type comes from enum value i while the object name comes from bn[i]. The two
            // lists line up by position only, so index 0 is "booster_magnet" with EBoosterType
            // value 0.
            bc.Type = (EBoosterType)i;
            Label(cg.transform, "name", bn[i]);
            bc.Progress = sh.BoosterProgress[i] = Slider(cg.transform, "level");
            // The buy button targets its own booster cell, so the BoosterCheck on that cell
            // receives Buy.
            var buy = Button(cg.transform, "btn_buy_" + bn[i], cg, "Buy");
            bc.CostText = Label(buy.transform, "cost", "");
        }
        // Each pack is a (kind, amount) pair. For example, ("coins", 7500) makes a button named
        // "btn_buy_7500_coins" with the text "7500 coins" and UserData strValue "coins", intValue
        // 7500, all sent to PressedBuyCoins on the shop.
        foreach (var (kind, n) in new[] { ("coins", 7500), ("coins", 15000), ("coins", 30000), ("crystal", 100), ("crystal", 500) })
        {
            var b = Button(packs.transform, "btn_buy_" + n + "_" + kind, sh.gameObject, "PressedBuyCoins", n + " " + kind);
            var ud = b.AddComponent<UserData>(); ud.strValue = kind; ud.intValue = n;
        }
        Back(sh, "btn_shop_back");

        // Locations: one cell, 00_00.
        var lw = Win<LocationsWindow>(wct, "Locations", true);
        Label(lw, "title", "Locations");
        var lp = Go("LocationPanel", lw.transform);
        lw.locationPanel = lp.AddComponent<UIScrollView>();
        // The cell name and its label both use the location name "00_00", the same name World
        // registers the location under.
        var lc = Go("location_00_00", lp.transform).AddComponent<GuiLocationCell>();
        Label(lc.transform, "name", "00_00");
        // The select button is a plain object holding a UIImageButton. It gets no collider or
        // UIButtonMessage here.
        lc.button = Go("btn_location_00_00", lc.transform).AddComponent<UIImageButton>();
        Label(lc.button.transform, "Label", "Select");
        lc.checkSprite = Sprite(lc.transform, "check", "check");
        Label(lc.checkSprite.transform, "Label", "selected"); // the check mark, in placeholder art
        // The locations window receives exactly one cell.
        lw.locationCells = new[] { lc };
        Back(lw, "btn_locations_back");

        // Leaderboard line prefab, shared by the results and the top windows.
        var line = Prefab("FacebookLine");
        var fl = line.AddComponent<FacebookUserLineInfo>();
        fl.Place = Label(line.transform, "place", "");
        fl.Name = Label(line.transform, "name", "");
        fl.Score = Label(line.transform, "score", "");
        // The avatar is a UITexture rather than a sprite, so it can show an image that is not part
        // of an atlas.
        fl.Avatar = Go("avatar", line.transform).AddComponent<UITexture>();

        // Results.
        var rs = Win<ResultsWindow>(wct, "Results", true);
        Label(rs, "title", "Results");
        rs.scoreLabel = Label(rs, "score", "0");
        rs.moneyLabel = Label(rs, "money", "0");
        rs.moneySprite = Sprite(rs.transform, "money_icon", "coin");
        rs.LinePrefab = line;
        rs.UsersPanel = Go("Users", rs.transform);
        // Only the button object is stored, letting the window show or hide the login button as a
        // whole.
        rs.FacebookButton = Button(rs, "btn_results_login", rs.gameObject, "Login", "Log in with Facebook");
        Button(rs, "btn_restart", rs.gameObject, "Restart", "Restart");
        Button(rs, "btn_results_menu", rs.gameObject, "ReturnMainMenu", "Menu");

        // Respawn: the bar fills; the button shows after a second.
        var rw = Win<RespawnWindow>(wct, "Respawn", true);
        Label(rw, "title", "Continue?");
        rw.slider = Slider(rw.transform, "bar");
        // Stored on the window for the respawn bar; how it is applied is up to RespawnWindow.
        rw.speed = 0.25f;
        rw.button = Button(rw, "btn_respawn", rw.gameObject, "Respawn", "Respawn for 10 crystals");

        // Pause, with the mission panel (MMissionWindow) and its skips.
        var pw = Win<PauseWindow>(wct, "Pause", true);
        Label(pw, "title", "Pause");
        Button(pw, "btn_resume", pw.gameObject, "Resume", "Resume");
        Button(pw, "btn_pause_menu", pw.gameObject, "ReturnMainMenu", "Main menu");
        var mmGo = Go("MissionPanel", pw.transform);
        var mmw = mmGo.AddComponent<MMissionWindow>();
        // All three arrays have length 3 and are filled by index in the loop. Slot 0 is named
        // "goal" and slots 1 and 2 are "mission1" and "mission2".
        mmw.Icons = new UISprite[3]; mmw.Progress = new UISprite[3]; mmw.Descriptions = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            var slot = Go(i == 0 ? "goal" : "mission" + i, mmGo.transform);
            mmw.Icons[i] = Sprite(slot.transform, "icon");
            mmw.Progress[i] = Sprite(slot.transform, "progress");
            mmw.Descriptions[i] = Label(slot.transform, "text", "");
        }
        mmw.MultiplierText = Label(mmGo.transform, "multiplier", "");
        mmw.MultiplierProgress = Slider(mmGo.transform, "experience");
        mmw.DoneText = Label(mmGo.transform, "experience_text", "");
        // Both skip buttons target the panel object, so the MMissionWindow on it receives the skip
        // messages.
        Button(mmGo.transform, "btn_skip1", mmGo, "SkipFirstMission", "Skip");
        Button(mmGo.transform, "btn_skip2", mmGo, "SkipSecondMission", "Skip");

        // Quit prompt.
        var qw = Win<QuitWindow>(wct, "Quit", true);
        Label(qw, "title", "Quit the game?");
        Button(qw, "btn_quit_yes", qw.gameObject, "PressedYes", "Yes");
        Button(qw, "btn_quit_no", qw.gameObject, "PressedNo", "No");

        // Leaderboard.
        var tw = Win<TopWindow>(wct, "Top", true);
        Label(tw, "title", "Leaderboard");
        tw.LinePrefab = line;
        tw.UsersPanel = Go("Users", tw.transform);
        tw.FacebookButton = Button(tw, "btn_top_login", tw.gameObject, "Login", "Log in with Facebook");
        Back(tw, "btn_top_back");

        // Countdown.
        var cw = Win<CountingWindow>(wct, "Counting", true);
        // The countdown label starts at "3" before the window script changes it.
        cw.countLabel = Label(cw, "count", "3");

        // Wardrobe: hat and outfit lists of CustomizeItem entries, each with its buy/equip button.
        var cz = Win<CustomizeWindow>(wct, "Customize", true, false);
        Label(cz, "title", "Wardrobe");
        cz.Hat = Button(cz, "btn_hats", cz.gameObject, "SetHat", "Hats").AddComponent<UIToggle>();
        cz.Dress = Button(cz, "btn_dress", cz.gameObject, "SetDress", "Outfits").AddComponent<UIToggle>();
        // Sharing one UIToggle group makes the two tabs exclusive. Hats is set on, matching
        // DressList starting inactive below.
        cz.Hat.group = cz.Dress.group = 1;
        cz.Hat.value = true;
        var scroll = Go("ItemsPanel", cz.transform).AddComponent<UIScrollView>();
        cz.HatList = Go("HatList", scroll.transform);
        cz.DressList = Go("DressList", scroll.transform, false);
        // Every EHats value, NONE included, gets an item. The NONE entry is labelled "no hat" by
        // Item. Dress items skip NONE, so there is no empty-outfit entry.
        foreach (MainPlayerParameters.EHats h in Enum.GetValues(typeof(MainPlayerParameters.EHats)))
            Item(cz.HatList.transform, "hat_" + h, h, MainPlayerParameters.EDress.NONE, scroll);
        foreach (MainPlayerParameters.EDress d in Enum.GetValues(typeof(MainPlayerParameters.EDress)))
            if (d != MainPlayerParameters.EDress.NONE)
                Item(cz.DressList.transform, "dress_" + d, MainPlayerParameters.EHats.NONE, d, scroll);
        Back(cz, "btn_customize_back");

        // HUD columns and messages that live outside the windows.
        var hud = Go("Hud", root.transform);
        var boostGo = Go("Boosts", hud.transform);
        var gbc = boostGo.AddComponent<GuiBoostController>();
        gbc.height = 40f;
        gbc.root = boostGo;
        // Three boost columns, each pairing a cell name with its caption. GuiBoostController is
        // given a row height of 40 and its own object as root.
        foreach (var (cell, text) in new[] { ("Bananaster", "Magnet"), ("Crasher", "Crasher"), ("Multiplier", "x2") })
        {
            var c = Go(cell, boostGo.transform);
            var col = c.AddComponent<GuiColumnCell>();
            var bar = c.AddComponent<GuiProgressBar>();
            // The upTweener moves the whole cell. The showTweener moves only the inner slide,
            // starting 200 to the left so the bar slides in.
            col.upTweener = Off(c.AddComponent<TweenPosition>());
            var slide = Go("slide", c.transform);
            col.showTweener = Off(slide.AddComponent<TweenPosition>());
            col.showTweener.from = new Vector3(-200, 0, 0);
            Label(slide.transform, "name", text);
            bar.tiledSprite = Sprite(slide.transform, "bar");
        }
        var mpc = Go("MissionProgress", hud.transform).AddComponent<GuiMissionProgressController>();
        mpc.height = 50f;
        // Points the controller at its own transform as the parent for the cards it adds. The card
        // prefab is registered by World as GuiElements/MissionProgress.
        mpc.parent = mpc.transform;

        var msgGo = Go("MissionMessage", hud.transform);
        var msg = msgGo.AddComponent<GuiMissionMessage>();
        var msgSlide = Go("slide", msgGo.transform);
        // Disabled, starting 200 above. Only the icon and text are handed to GuiMissionMessage,
        // and the tween lives on the slide.
        var mt = Off(msgSlide.AddComponent<TweenPosition>());
        mt.from = new Vector3(0, 200, 0);
        msg.iconSprite = Sprite(msgSlide.transform, "icon");
        msg.descText = Label(msgSlide.transform, "message", "");

        // An empty holder, filled below only when the world has an MMissionNotificator.
        var notGo = Go("Notificator", hud.transform);
        var fps = Label(hud.transform, "fps", "");

        // World objects that point at GUI objects, wired as the scene does.
        var mc = Find<MissionController>();
        if (mc != null) { mc.messageObject = msg; mc.missionWindows = new[] { ms }; }
        var man = Find<Manager>();
        if (man != null) man.FPSLabel = fps;
        var note = Find<MMissionNotificator>();
        if (note != null)
        {
            // Only fields still null get a new widget, so any reference the world already set is
            // kept.
            if (note.IconSprite == null) note.IconSprite = Sprite(notGo.transform, "icon");
            if (note.DescriptionText == null) note.DescriptionText = Label(notGo.transform, "text", "");
            if (note.CompleteText == null) note.CompleteText = Label(notGo.transform, "complete", "");
        }
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Go(string name, Transform parent, bool active = true)
    {
        // Every GUI object gets layer 31 to match guiMask. Inactive objects are created active and
        // then switched off; components added afterwards wait for activation before Awake and
        // OnEnable, as in Unity.
        var go = new GameObject(name);
        go.layer = 31;
        if (parent != null) go.transform.parent = parent;
        if (!active) go.SetActive(false);
        return go;
    }

    // A prefab the scene references (not under Resources): it never wakes; its copies are live.
    static GameObject Prefab(string name)
    {
        // Prefabs also get layer 31, so the copies made from them stay on the GUI layer.
        var go = Engine.NewPrefab(name);
        go.layer = 31;
        return go;
    }

    /// <summary>
    /// Disables a Behaviour and returns it, so disabling can sit inside an assignment, as with the
    /// tween fields.
    /// </summary>
    static T Off<T>(T b) where T : Behaviour { b.enabled = false; return b; }

    static UILabel Label(Component p, string name, string text) => Label(p.transform, name, text);
    static UILabel Label(Transform p, string name, string text)
    {
        var l = Go(name, p).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    /// <summary>
    /// An empty sprite name by default. Callers that know their art pass it, as in "check" or
    /// "coin".
    /// </summary>
    static UISprite Sprite(Transform p, string name, string sprite = "")
    {
        var s = Go(name, p).AddComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    static UISlider Slider(Transform p, string name) => Go(name, p).AddComponent<UISlider>();

    static GameObject Button(Component p, string name, GameObject target, string fn, string text = null) => Button(p.transform, name, target, fn, text);
    /// <summary>
    /// The BoxCollider lets NGUI hit the button, and UIButtonMessage calls fn on target when
    /// clicked. The optional child is named "Label", which Show replaces with the button's name:
    /// btn_play's text prints as "btn_play: Play".
    /// </summary>
    static GameObject Button(Transform p, string name, GameObject target, string fn, string text = null)
    {
        var go = Go(name, p);
        go.AddComponent<BoxCollider>();
        var bm = go.AddComponent<UIButtonMessage>();
        bm.target = target;
        bm.functionName = fn;
        if (text != null) Label(go.transform, "Label", text);
        return go;
    }

    /// <summary>
    /// Needs wcGo to be set, since every such button targets the WindowsController.
    /// </summary>
    static void Open(Component p, string name, ScreenState state, string text) =>
        Button(p, name, wcGo, "ShowWindow", text).AddComponent<UserData>().screenState = state;

    /// <summary>
    /// Every Back button sends Escape to its own window, so each window's script handles going
    /// back.
    /// </summary>
    static void Back(IWindow w, string name) => Button(w, name, w.gameObject, "Escape", "Back");

    static T Win<T>(Transform wc, string name, bool popup, bool fadeUnder = true) where T : IWindow
    {
        // Created inactive, so a window's script stays asleep until the controller shows it.
        var go = Go(name, wc, false);
        var w = go.AddComponent<T>();
        w.isPopup = popup;
        w.useFadeUnder = fadeUnder;
        w.tweenPlayForward = true;
        // One disabled slide-in tween per window, moving from 800 below to the window's place in
        // 0.3 s, with tweenPlayForward set.
        var t = Off(go.AddComponent<TweenPosition>());
        t.from = new Vector3(0, -800, 0);
        t.duration = 0.3f;
        w.tweens = new[] { t };
        return w;
    }

    // Cell prefab of MissionsWindow: "icon", "progress", and for missions "Name" and "ibtn_skip".
    static GameObject MissionCell(string name, bool goal)
    {
        var go = Prefab(name);
        go.AddComponent<UIDragScrollView>();
        // Only the progress sprite is stored on GuiMissionCell. The icon, name and skip parts are
        // reached by their child names.
        var cell = go.AddComponent<GuiMissionCell>();
        Sprite(go.transform, "icon");
        cell.progressSprite = Sprite(go.transform, "progress");
        if (!goal)
        {
            Label(go.transform, "Name", "");
            var skip = Go("ibtn_skip", go.transform);
            skip.AddComponent<BoxCollider>();
            // The skip button gets a UIButtonMessage with no target or function set here.
            skip.AddComponent<UIButtonMessage>();
            Label(skip.transform, "Label", "Skip");
        }
        return go;
    }

    static void Item(Transform list, string name, MainPlayerParameters.EHats hat, MainPlayerParameters.EDress dress, UIScrollView scroll)
    {
        var go = Go(name, list);
        go.AddComponent<BoxCollider>();
        var it = go.AddComponent<CustomizeItem>();
        it.HatType = hat;
        it.DressType = dress;
        // Every wardrobe item costs 5000.
        it.Cost = 5000;
        it.DragScroll = go.AddComponent<UIDragScrollView>();
        // Ties each item's drag to the shared scroll view, so dragging on an item scrolls the
        // list.
        it.DragScroll.scrollView = scroll;
        // The label prefers the hat, then the outfit, then "no hat". Hat NONE with dress NONE,
        // which is the NONE hat entry, shows "no hat", while a dress item shows its dress name.
        Label(go.transform, "name", hat != MainPlayerParameters.EHats.NONE ? hat.ToString() : dress != MainPlayerParameters.EDress.NONE ? dress.ToString() : "no hat");
        // The buy button targets the item object, so its CustomizeItem receives Buy.
        var buy = Button(go.transform, "btn_buy_" + name, go, "Buy");
        it.Label = Label(buy.transform, "price", "");
        it.MoneyIcon = Sprite(buy.transform, "coin", "coin").gameObject;
    }

    // Finds a component on any live object of the scene, active or not.
    static T Find<T>() where T : Component
    {
        // Returns the first match in Engine.AllLive order, or null when no live object has the
        // component.
        foreach (var go in Engine.AllLive())
        {
            var c = go.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
