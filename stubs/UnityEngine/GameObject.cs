// Stand-in for Unity's GameObject: components, hierarchy activation, tags/layers, SendMessage, Find.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelf0 = true, asset, keep;
        /// <summary>
        /// Any string can be assigned as a tag here; Unity throws when a tag that is not defined in
        /// its tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }
        public bool activeSelf => activeSelf0;
        public bool activeInHierarchy { get { for (var t = transform; t != null; t = t.p) if (!t.go.activeSelf0) return false; return true; } }
        internal bool IsAsset => transform.root.go.asset;
        public void SetActive(bool v) { if (activeSelf0 == v) return; activeSelf0 = v; Engine.Refresh(this); }
        public void SetActiveRecursively(bool v) { Walk(this, g => g.activeSelf0 = v); Engine.Refresh(this); }
        static void Walk(GameObject g, Action<GameObject> a) { a(g); foreach (var c in g.transform.children.ToArray()) Walk(c.go, a); }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            Engine.ApplyDefaults(c, t, new HashSet<Type>());
            comps.Add(c);
            if (c is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)c);
            Engine.Refresh(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type t) { foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type t) => comps.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type t, bool includeInactive) => InChildren(t, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => InChildren(t, includeInactive).ToArray();
        internal IEnumerable<Component> InChildren(Type t, bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            foreach (var c in comps.ToArray()) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            foreach (var ch in transform.children.ToArray())
                foreach (var c in ch.go.InChildren(t, inactive)) yield return c;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value, SendMessageOptions o)
        {
            if (!Engine.Send(this, method, value) && o == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string n)
        {
            if (n.Contains('/'))
            {
                var parts = n.TrimStart('/').Split('/', 2);
                foreach (var r in Engine.Live()) if (r.transform.p == null && r.name == parts[0] && r.activeInHierarchy)
                    { var t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform; if (t != null && t.go.activeInHierarchy) return t.go; }
                return null;
            }
            return Engine.Live().FirstOrDefault(g => g.name == n && g.activeInHierarchy);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
    }
}
