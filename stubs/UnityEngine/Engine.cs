// Stand-in for the Unity player loop, not a Unity API: the host drives frames, scenes, resources and input through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal class Inv { public MonoBehaviour b; public string m; public float at, rate; }
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        internal static readonly List<(string path, Object asset)> resources = new List<(string, Object)>();
        internal static readonly HashSet<string> guiClicks = new HashSet<string>(), guiNow = new HashSet<string>();
        internal static int suspend;
        static bool inEndOfFrame;

        public static float Step = 1f / 60f;
        public static bool QuitRequested { get; internal set; }
        public static bool LogToConsole = true;
        // Exceptions logged from the game's code since the last Reset (the tests read it).
        public static int Exceptions;
        public static string PersistentDataPath { get => Application.persistent; set { Application.persistent = value; PlayerPrefs.Unload(); } }

        public static IEnumerable<GameObject> AllLive() => Live().ToArray();
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.IsAsset);
        public static void Seed(int seed) => Random.InitState(seed);
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        /// <summary>
        /// The scene is torn down and rebuilt at once, before this call returns; Unity's LoadScene
        /// only finishes the load in the next frame.
        /// </summary>
        public static void LoadScene(string name) => LoadNow(name);
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject g) g.transform.root.go.asset = true;
            resources.Add((path.Trim('/'), asset));
        }
        // A GameObject that is a prefab/asset from the start: it and its children never wake.
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };
        // Runs the action with Awake/OnEnable held back until it ends, as a scene load wires fields first.
        public static void Build(Action a)
        {
            suspend++;
            try { a(); } finally { suspend--; }
            RefreshAll();
        }
        public static void PressKey(KeyCode k) => Input.pressed.Add(k);
        public static void SetMouse(Vector3 pos, bool down) { Input.mousePosition = pos; Input.mouseDown = down; }
        public static void ClickGui(string label) => guiClicks.Add(label);
        public static void Pause(bool paused) => SendAll("OnApplicationPause", paused);
        public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-6f; t += Step) Frame(); }

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear(); pendingLoads.Clear();
            resources.Clear(); destroyQueue.Clear(); delayedDestroys.Clear(); guiClicks.Clear(); guiNow.Clear(); Physics.pairs.Clear(); Physics.ignoredLayers.Clear();
            suspend = 0; inEndOfFrame = false; QuitRequested = false; Exceptions = 0;
            PlayerPrefs.Unload(); Input.Clear(); Time.Clear(); Application.Clear(); Random.InitState(0);
        }

        public static void Frame()
        {
            Time.Advance(Step);
            Input.BeginFrame();
            guiNow.Clear(); guiNow.UnionWith(guiClicks); guiClicks.Clear();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
            // them zero or more times per frame to keep pace with its fixed timestep.
            Each("FixedUpdate");
            Physics.Simulate();
            RunStarts();
            Each("Update");
            RunCoroutines(false);
            foreach (var i in invokes.ToArray())
            {
                if (i.b.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.at || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                var mi = FindMethod(i.b.GetType(), i.m);
                if (mi == null) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
                else Call(i.b, mi, null);
            }
            Each("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it at least twice per frame, once
            // for layout and once for repaint, plus once for each input event.
            Each("OnGUI");
            guiNow.Clear();
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            // Queued and timed destructions are carried out only here, after the end-of-frame
            // coroutines; Unity finishes delayed destruction after the Update loop and before
            // rendering, so before WaitForEndOfFrame resumes.
            foreach (var d in delayedDestroys.ToArray()) if (Time.time >= d.at) { delayedDestroys.Remove(d); destroyQueue.Add(d.obj); }
            while (destroyQueue.Count > 0) { var q = destroyQueue.ToArray(); destroyQueue.Clear(); foreach (var o in q) DestroyNow(o); }
            while (pendingLoads.Count > 0) { var (n, op) = pendingLoads[0]; pendingLoads.RemoveAt(0); LoadNow(n); op.isDone = true; }
            Input.EndFrame();
            objects.RemoveAll(g => g.destroyed); behaviours.RemoveAll(b => b.destroyed); coroutines.RemoveAll(c => c.done);
        }

        static void RunStarts()
        {
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || !b.enabledNow || b.destroyed) continue;
                b.started = true;
                var mi = FindMethod(b.GetType(), "Start");
                if (mi != null && Call(b, mi, null) is IEnumerator it) StartCo(b, it, "Start");
            }
        }

        static void Each(string msg)
        {
            foreach (var b in behaviours.ToArray())
                if (b.enabledNow && b.started && !b.destroyed) { var mi = FindMethod(b.GetType(), msg); if (mi != null) Call(b, mi, null); }
        }

        internal static void SendAll(string msg, object arg)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.awoken && b.go.activeInHierarchy && !b.go.IsAsset) { var mi = FindMethod(b.GetType(), msg); if (mi != null) Call(b, mi, arg); }
        }

        // Awake, OnEnable and OnDisable as the component's active state changes.
        internal static void Refresh(Component c)
        {
            if (suspend > 0 || c.destroyed || !(c is MonoBehaviour)) return;
            var g = c.go;
            bool Live() => !c.destroyed && !g.destroyed && g.activeInHierarchy && !g.IsAsset;
            if (!c.awoken && Live()) { c.awoken = true; Message(c, "Awake"); }
            bool on = Live() && c.en;
            if (on && !c.enabledNow) { c.enabledNow = true; Message(c, "OnEnable"); }
            else if (!on && c.enabledNow) { c.enabledNow = false; Message(c, "OnDisable"); }
            if (!Live()) StopCos((MonoBehaviour)c);
        }
        internal static void Refresh(GameObject g)
        {
            if (suspend > 0) return;
            foreach (var c in g.comps.ToArray()) Refresh(c);
            foreach (var t in g.transform.children.ToArray()) Refresh(t.go);
        }
        internal static void RefreshAll() { foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.p == null) Refresh(g); }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                Teardown(g);
                g.transform.p?.children.Remove(g.transform);
                g.transform.p = null;
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c) { Teardown(c); c.go.comps.Remove(c); }
            else o.destroyed = true;
        }
        static void Teardown(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (!(c is Transform)) Teardown(c);
            foreach (var t in g.transform.children.ToArray()) Teardown(t.go);
            g.destroyed = true; g.transform.destroyed = true;
        }
        static void Teardown(Component c)
        {
            if (c.destroyed) return;
            if (c.enabledNow) { c.enabledNow = false; Message(c, "OnDisable"); }
            if (c is MonoBehaviour m) { StopCos(m); invokes.RemoveAll(i => i.b == (object)m); }
            if (c.awoken) Message(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' couldn't be loaded."); return; }
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.p == null && !g.keep && !g.IsAsset) DestroyNow(g);
            Application.loadedLevelName = name;
            Build(build);
        }

        // Messages: the first method of that name from the most derived type up, private ones too.
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var mi)) return mi;
            for (var b = t; b != null && mi == null; b = b.BaseType)
                mi = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = mi;
        }
        internal static void Message(Component c, string name) { var mi = FindMethod(c.GetType(), name); if (mi != null) Call(c, mi, null); }
        internal static object Call(object target, MethodInfo mi, object arg)
        {
            try
            {
                var ps = mi.GetParameters();
                object[] args = null;
                if (ps.Length == 1) args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return mi.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }
        // SendMessage to every component of one object; true when some component had the method.
        internal static bool Send(GameObject g, string method, object arg)
        {
            if (g.destroyed || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var mi = FindMethod(c.GetType(), method);
                if (mi != null) { any = true; Call(c, mi, arg); }
            }
            return any;
        }

        // Coroutines.
        internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator it, string name)
        {
            if (owner.destroyed || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, it = it, name = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCos(MonoBehaviour m) { foreach (var c in coroutines) if (c.owner == (object)m) c.done = true; }
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.it.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || co.done) { co.done = true; return; }
            var y = co.it.Current;
            co.frame = Time.frameCount; co.atEnd = inEndOfFrame;
            if (y is WaitForSeconds w) co.until = Time.time + w.s;
            if (y is IEnumerator nested && !(y is Coroutine)) y = StartCo(co.owner, nested, null);
            co.wait = y;
        }
        static bool Ready(Coroutine co)
        {
            bool nextFrame = Time.frameCount > co.frame;
            switch (co.wait)
            {
                case null: return nextFrame;
                case WaitForSeconds _: return nextFrame && Time.time >= co.until;
                case WaitForEndOfFrame _: return nextFrame || !co.atEnd;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                case WWW w: return w.isDone;
                default: return nextFrame;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if ((co.wait is WaitForEndOfFrame) == endOfFrame && Ready(co)) Advance(co);
            }
        }
    }
}
