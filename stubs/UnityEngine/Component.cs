// Stand-in for Unity's Component, Behaviour and MonoBehaviour: accessors, lifecycle state, Invoke and coroutines.
using System;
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
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(string t) => go.GetComponent(t);
        public Component[] GetComponents(Type t) => go.GetComponents(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string m) => go.SendMessage(m);
        public void SendMessage(string m, object v) => go.SendMessage(m, v);
        public void SendMessage(string m, object v, SendMessageOptions o) => go.SendMessage(m, v, o);
        public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(m, v, o);
        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public AudioSource audio => go.audio;
        public Camera camera => go.camera;
        public Animation animation => go.animation;
    }

    public class Behaviour : Component
    {
        public bool enabled { get => en; set { if (en == value) return; en = value; Engine.Refresh(this); } }
        public bool isActiveAndEnabled => enabledNow;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object m) => Debug.Log(m);
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Inv { b = this, m = method, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string method, float time, float rate) => Engine.invokes.Add(new Engine.Inv { b = this, m = method, at = Time.time + time, rate = rate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.b == (object)this);
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.b == (object)this && i.m == method);
        public bool IsInvoking() => Engine.invokes.Exists(i => i.b == (object)this);
        public bool IsInvoking(string method) => Engine.invokes.Exists(i => i.b == (object)this && i.m == method);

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
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == (object)this && c.it == routine) c.done = true; }
        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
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
        public float progress => isDone ? 1 : 0;
    }
}
