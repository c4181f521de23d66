// Stand-ins for Unity's drawing and sound parts, plain placeholders that keep values and draw nothing:
// Animator, Animation, AudioSource, Camera, Renderer, Material, textures, Gizmos, GeometryUtility, GUILayout, Screen.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    // Bool parameters; a bool set true makes "Base Layer.<name>" the current state for stateLength seconds
    // (or until it is set false), then the state returns to defaultState.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] string state, param; [NonSerialized] float since;
        public string defaultState = "Base Layer.Run";
        public float stateLength = 1, speed = 1;
        public static int StringToHash(string s) { uint h = 2166136261; foreach (char c in s) h = (h ^ c) * 16777619; return (int)h; }
        public void SetBool(string name, bool v)
        {
            bools[name] = v;
            if (v) { state = "Base Layer." + name; param = name; since = Time.time; }
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            if (state != null && ((param != null && !GetBool(param)) || (Time.time - since) * speed >= stateLength)) state = null;
            var s = state ?? defaultState;
            return new AnimatorStateInfo { nameHash = StringToHash(s) };
        }
    }

    public class AnimationClip : Object { public float length = 1; }

    public class AnimationState
    {
        internal float start;
        public string name;
        public float length = 1, speed = 1;
        public float time { get => (Time.time - start) * speed; set => start = Time.time - (speed == 0 ? 0 : value / speed); }
    }

    // A clip plays for its length (scaled time, divided by its speed).
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        [NonSerialized] AnimationState cur;
        public AnimationClip clip;
        public void AddClip(AnimationClip c, string name) { clips[name] = c; if (states.TryGetValue(name, out var s)) s.length = c.length; }
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState { name = name, length = clips.TryGetValue(name, out var c) ? c.length : clip != null && clip.name == name ? clip.length : 1 };
                return s;
            }
        }
        public bool Play(string name) { cur = this[name]; cur.time = 0; return true; }
        /// <summary>
        /// There is no blending here: the named clip replaces the current one at once, while Unity
        /// fades its weight in over fade seconds.
        /// </summary>
        public void CrossFade(string name, float fade) => Play(name);
        public void Stop() => cur = null;
        public bool IsPlaying(string name) => cur != null && cur.name == name && isPlaying;
        public bool isPlaying => cur != null && cur.time < cur.length;
    }

    public class AudioClip : Object { public float length = 1; }

    // Keeps what the game sets; Play and PlayOneShot make no sound.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public void Play() { }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material m) { name = m.name; color = m.color; foreach (var kv in m.textures) textures[kv.Key] = kv.Value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); }
        public void SetTexture(string prop, Texture t) => textures[prop] = t;
        public Texture GetTexture(string prop) => textures.TryGetValue(prop, out var t) ? t : null;
    }

    // Bounds: a box of the transform's lossy scale around its position.
    public class Renderer : Component
    {
        [NonSerialized] Material inst;
        public Material sharedMaterial;
        public Material material
        {
            // The copy is kept apart, and sharedMaterial still returns the original. In Unity, the
            // first read of material assigns the copy, so sharedMaterial returns that copy
            // afterwards.
            get { if (inst == null) inst = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material(); return inst; }
        }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    // A pinhole camera (or orthographic, as NGUI's UI camera) for the screen/world conversions.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 1;
        public bool orthographic;
        public int cullingMask = -1;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main { get { foreach (Camera c in Engine.FindLive(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; } }
        float HalfH(float z) => orthographic ? orthographicSize : MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * z;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfH(p.z), nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            return transform.position + transform.rotation * new Vector3(nx * hh * aspect, ny * hh, p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfH(l.z); if (hh == 0) hh = 1e-6f;
            return new Vector3((l.x / (hh * aspect) + 1) / 2 * Screen.width, (l.y / hh + 1) / 2 * Screen.height, l.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 800 by 480, which Camera's screen/world conversions and aspect
        /// use. Unity reports the real window size.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GeometryUtility
    {
        // Left, right, bottom, top, near, far; normals point inward.
        public static Plane[] CalculateFrustumPlanes(Camera c)
        {
            var t = c.transform; Vector3 p = t.position; var r = t.rotation;
            float v = c.fieldOfView * Mathf.Deg2Rad / 2, h = MathF.Atan(MathF.Tan(v) * c.aspect);
            return new[]
            {
                new Plane(r * new Vector3(MathF.Cos(h), 0, MathF.Sin(h)), p), new Plane(r * new Vector3(-MathF.Cos(h), 0, MathF.Sin(h)), p),
                new Plane(r * new Vector3(0, MathF.Cos(v), MathF.Sin(v)), p), new Plane(r * new Vector3(0, -MathF.Cos(v), MathF.Sin(v)), p),
                new Plane(t.forward, p + t.forward * c.nearClipPlane), new Plane(-t.forward, p + t.forward * c.farClipPlane),
            };
        }
        public static bool TestPlanesAABB(Plane[] planes, Bounds b)
        {
            foreach (var pl in planes)
            {
                Vector3 mn = b.min, mx = b.max, n = pl.normal;
                var far = new Vector3(n.x >= 0 ? mx.x : mn.x, n.y >= 0 ? mx.y : mn.y, n.z >= 0 ? mx.z : mn.z);
                if (pl.GetDistanceToPoint(far) < 0) return false;
            }
            return true;
        }
    }

    // Button(label) is true once after the host clicked that label with Engine.ClickGui.
    public static class GUILayout
    {
        public static bool Button(string label) => Engine.guiNow.Remove(label);
    }
}
