// The start's entry points, shared by the console program and the tests: Boot sets the engine up
// and loads the Preloader scene (which loads "MainMenu"); Do runs one typed command (input the
// engine would get: clicks, swipes, taps, keys, messages, time) and says what it did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Boot builds a run from scratch and Do feeds it one command at a time. Both the console loop and
/// the tests go through these two.
/// </summary>
public static class Starter
{
    /// <summary>
    /// Set by Boot and read by SetLogServer each time a scene finishes building.
    /// </summary>
    static string _logServer;
    /// <summary>
    /// Number parsing and printing use invariant culture, so "wait 2.5" means two and a half
    /// seconds on any machine locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Boot(string dataPath = null, int seed = 1, string logServer = null)
    {
        // A relative or missing path resolves against the working directory, and the folder is
        // created if absent.
        string path = Path.GetFullPath(dataPath ?? "gamedata");
        Directory.CreateDirectory(path);
        // The data path is set before Reset and again after FreshStatics, so it is in place both
        // while those run and once they are done.
        Engine.PersistentDataPath = path;
        Engine.Reset();
        FreshStatics();
        Engine.PersistentDataPath = path;
        Engine.Seed(seed);
        _logServer = logServer ?? "http://127.0.0.1:5080/";
        World.RegisterResources();
        // SetLogServer runs after each scene is built, so loggers created by that scene get the
        // URL. In MainMenu the world comes before the GUI because Gui.Find looks for world
        // components.
        Engine.RegisterScene("Preloader", () => { World.BuildPreloader(); SetLogServer(); });
        Engine.RegisterScene("MainMenu", () => { World.BuildMainMenuWorld(); Gui.BuildMainMenuGui(); SetLogServer(); });
        Engine.LoadScene("Preloader");
        // Runs five frames after loading Preloader, so the scene's start-up work runs before the
        // first command arrives.
        for (int i = 0; i < 5; i++) Engine.Frame();
    }

    // A start is a new process: the plug-ins come back clean and the scripts' static fields start
    // over as Unity gives them at launch, so a second Boot in one process sees only the saved data.
    static void FreshStatics()
    {
        PluginStubs.Reset();
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var t in typeof(MonoBehaviour).Assembly.GetTypes())
        {
            // Skips engine types, anything that is not a MonoBehaviour, and open generic types,
            // whose static fields cannot be set through reflection.
            if (t.Namespace == "UnityEngine" || !typeof(MonoBehaviour).IsAssignableFrom(t) || t.ContainsGenericParameters) continue;
            // Walks from the type up to, but not including, MonoBehaviour. A base class shared by
            // several scripts is therefore visited once for each of them.
            for (var b = t; b != typeof(MonoBehaviour); b = b.BaseType)
            {
                // Constants are excluded because they have no storage to reset.
                var fields = b.GetFields(all).Where(f => !f.IsLiteral).ToArray();
                // A single readonly static field makes the whole class skip both the reset and its
                // type initializer.
                if (fields.Any(f => f.IsInitOnly)) continue; // the stand-ins' own registries
                // Value types go back to their default and references to null. An int becomes 0
                // and a bool becomes false, before the initializer runs again.
                foreach (var f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (b.TypeInitializer == null) continue;
                // ConstructorInfo.Invoke does not run a type initializer again; a call to it does.
                var dm = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, b, true);
                var il = dm.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, b.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                ((Action)dm.CreateDelegate(typeof(Action)))();
            }
        }
    }

    static void SetLogServer()
    {
        // Touches every ConsoleLogger on every live object, active or not.
        foreach (var go in Engine.AllLive())
            foreach (var logger in go.GetComponents<ConsoleLogger>())
                logger.ServerUrl = _logServer;
    }

    public static string Do(string command)
    {
        // Splitting on null splits on any whitespace and drops empty parts, so "  click   btn_play
        // " gives ["click", "btn_play"].
        var a = (command ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return "";
        try
        {
            switch (a[0].ToLowerInvariant())
            {
                case "wait":
                    // Rejects a missing, unparsable or negative time before any time runs.
                    if (a.Length < 2 || !float.TryParse(a[1], NumberStyles.Float, Inv, out var s) || s < 0) return "usage: wait SECONDS";
                    Engine.Run(s);
                    return "waited " + s.ToString(Inv) + " s";
                case "click": return a.Length < 2 ? "usage: click NAME" : Click(a[1]);
                case "send":
                {
                    if (a.Length < 3) return "usage: send NAME METHOD";
                    // Prefers an active object and falls back to an inactive one, so messages can
                    // reach hidden windows.
                    var go = FindGo(a[1], true) ?? FindGo(a[1], false);
                    if (go == null) return "no object named " + a[1];
                    // The path is taken before the message, so it names the object's place at the
                    // moment it was sent.
                    string path = PathOf(go);
                    go.SendMessage(a[2]);
                    Engine.Frame();
                    return "sent " + a[2] + " to " + path;
                }
                case "swipe": return a.Length < 2 ? "usage: swipe up|down|left|right" : Swipe(a[1].ToLowerInvariant());
                case "tap":
                {
                    if (a.Length < 3 || !float.TryParse(a[1], NumberStyles.Float, Inv, out var x) || !float.TryParse(a[2], NumberStyles.Float, Inv, out var y))
                        return "usage: tap X Y";
                    var p = new Vector3(x, y, 0);
                    // Mouse down and finger down, one frame, then mouse up and another frame: a
                    // tap costs two frames.
                    Engine.SetMouse(p, true);
                    FingerGestures.RaiseFingerDown(0, new Vector2(x, y));
                    Engine.Frame();
                    Engine.SetMouse(p, false);
                    Engine.Frame();
                    return "tapped at " + x.ToString(Inv) + " " + y.ToString(Inv);
                }
                case "key":
                {
                    // Enum.TryParse also accepts plain numbers, so the int check rejects input
                    // like "32" and only key names are taken, ignoring case.
                    if (a.Length < 2 || !Enum.TryParse<KeyCode>(a[1], true, out var k) || int.TryParse(a[1], out _)) return "unknown key " + (a.Length > 1 ? a[1] : "");
                    Engine.PressKey(k);
                    Engine.Frame();
                    return "pressed " + k;
                }
                case "gui":
                {
                    if (a.Length < 2) return "usage: gui LABEL";
                    // The rest of the words are joined with single spaces, so "gui Start   game"
                    // clicks "Start game".
                    string label = string.Join(" ", a.Skip(1));
                    Engine.ClickGui(label);
                    Engine.Frame();
                    return "clicked gui button \"" + label + "\"";
                }
                case "pause": Engine.Pause(true); Engine.Frame(); return "application paused";
                case "resume": Engine.Pause(false); Engine.Frame(); return "application resumed";
                case "show": return Show();
                case "quit":
                    Application.Quit();
                    // The extra frame runs only when the quit request has not already been
                    // recorded.
                    if (!Engine.QuitRequested) Engine.Frame();
                    return "quit";
                default: return "unknown command " + a[0];
            }
        }
        catch (Exception e)
        {
            // Any exception becomes a reply line, so one bad command does not end the input loop.
            return "error: " + e;
        }
    }

    static string Click(string name)
    {
        var go = FindGo(name, true);
        // Tells apart a name that exists only on inactive objects from a name that is not there at
        // all.
        if (go == null) return FindGo(name, false) != null ? name + " is not active" : "no object named " + name;
        // NGUI hits only enabled colliders: a disabled button takes no click.
        var col = go.GetComponent<Collider>();
        string path = PathOf(go);
        if (col != null && !col.enabled) return path + " is disabled";
        go.SendMessage("OnClick");
        Engine.Frame();
        return "clicked " + path;
    }

    // A drag of about 100 px from the screen centre: the NGUI press/drag/release on the swipe
    // surface (Controlling) and the FingerGestures drag events, with the mouse following the finger.
    static string Swipe(string dir)
    {
        Vector2 d;
        switch (dir)
        {
            case "up": d = new Vector2(0, 1); break;
            case "down": d = new Vector2(0, -1); break;
            case "left": d = new Vector2(-1, 0); break;
            case "right": d = new Vector2(1, 0); break;
            default: return "unknown direction " + dir;
        }
        // With four steps of 100/4 = 25 px, a right swipe from the centre (cx, cy) ends at (cx +
        // 100, cy). The press and the release each add one frame, so a swipe costs six frames.
        var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var surface = UnityEngine.Object.FindObjectOfType(typeof(Controlling)) as Controlling;
        Engine.SetMouse(c, true);
        FingerGestures.RaiseFingerDown(0, c);
        FingerGestures.RaiseFingerDragBegin(0, c, c);
        // NGUI's press on the swipe surface.
        if (surface != null) surface.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        const int steps = 4;
        var step = d * (100f / steps);
        var pos = c;
        for (int i = 0; i < steps; i++)
        {
            pos += step;
            Engine.SetMouse(pos, true);
            FingerGestures.RaiseFingerDragMove(0, pos, step);
            if (surface != null) surface.gameObject.SendMessage("OnDrag", step);
            Engine.Frame();
        }
        Engine.SetMouse(pos, false);
        if (surface != null) surface.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        return "swiped " + dir + (surface == null ? " (no swipe surface)" : "");
    }

    static GameObject FindGo(string name, bool active)
    {
        foreach (var go in Engine.AllLive())
            if (go.name == name && go.activeInHierarchy == active) return go;
        return null;
    }

    static string PathOf(GameObject go)
    {
        string p = go.name;
        // Prepends each ancestor's name, giving paths like "UI
        // Root/WindowsController/MainMenu/btn_play".
        for (var t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
        return p;
    }

    // The screen as text: the windows, the visible labels grouped by window, the player.
    static string Show()
    {
        var sb = new StringBuilder();
        var wc = UnityEngine.Object.FindObjectOfType(typeof(WindowsController)) as WindowsController;
        if (wc != null)
        {
            var open = new List<string>();
            for (int i = 0; i < wc.transform.childCount; i++)
            {
                var ch = wc.transform.GetChild(i);
                // A window counts as open by its own active flag. Only direct children of the
                // controller that carry an IWindow are listed.
                if (ch.gameObject.activeSelf && ch.GetComponent<IWindow>() != null) open.Add(ch.name);
            }
            sb.Append("state: ").Append(wc.State).Append("  windows: ").AppendLine(open.Count == 0 ? "(none)" : string.Join(", ", open));
        }
        else sb.AppendLine("state: (no WindowsController)");

        var groups = new Dictionary<string, List<string>>();
        var order = new List<string>();
        foreach (UILabel l in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
        {
            // Skips disabled labels, labels under any inactive ancestor, and empty text.
            if (!l.enabled || !l.gameObject.activeInHierarchy || string.IsNullOrEmpty(l.text)) continue;
            string group = l.transform.root.name;
            // The group is the nearest object, starting from the label itself, that is a window or
            // a direct child of UI Root. Otherwise it is the root's name; the HUD's fps label
            // therefore lands in "Hud".
            for (var t = l.transform; t != null; t = t.parent)
                if (t.GetComponent<IWindow>() != null || t.parent != null && t.parent.GetComponent<UIRoot>() != null)
                { group = t.name; break; }
            string name = l.name == "Label" && l.transform.parent != null ? l.transform.parent.name : l.name;
            // Groups print in the order their first label was found.
            if (!groups.TryGetValue(group, out var list)) { groups[group] = list = new List<string>(); order.Add(group); }
            list.Add(name + ": " + l.text);
        }
        foreach (var g in order)
        {
            sb.Append('[').Append(g).AppendLine("]");
            foreach (var line in groups[g]) sb.Append("  ").AppendLine(line);
        }

        var player = UnityEngine.Object.FindObjectOfType(typeof(MainPlayer)) as MainPlayer;
        if (player != null)
        {
            var p = player.transform.position;
            sb.Append("player: lane ").Append(player.Line).Append(", state ").Append(player.PlayerState)
              .Append(", position (").Append(string.Join(", ", new[] { p.x, p.y, p.z }.Select(v => v.ToString("0.00", Inv)))).Append(')');
        }
        else sb.Append("player: (none)");
        return sb.ToString();
    }
}
