// Stand-in for Unity's Component, Behaviour and MonoBehaviour: accessors, lifecycle state, Invoke and coroutines.
using System.Collections;
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool en = true, awoken, enabledNow, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        /// <summary>
        /// Any two strings are simply compared here, so a tag that is not defined just gives false;
        /// Unity reports an error for an undefined tag.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Renderer renderer => go.renderer;
        public AudioSource audio => go.audio;
        public Camera camera => go.camera;
    }

    public class Behaviour : Component
    {
        public bool enabled { get => en; set { if (en == value) return; en = value; Engine.Refresh(this); } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Inv { b = this, m = method, at = Time.time + time, rate = -1 });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.b == (object)this);
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.b == (object)this && i.m == method);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
        public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
        public Coroutine StartCoroutine(string method, object value)
        {
            var mi = Engine.FindMethod(GetType(), method);
            if (mi == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            var it = mi.Invoke(this, mi.GetParameters().Length == 1 ? new[] { value } : null) as IEnumerator;
            return it == null ? null : Engine.StartCo(this, it, method);
        }
        public void StopCoroutine(string method) { foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.name == method) c.done = true; }
        public void StopAllCoroutines() => Engine.StopCos(this);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner; internal IEnumerator it; internal string name;
        internal bool done, atEnd; internal object wait; internal int frame; internal float until;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
