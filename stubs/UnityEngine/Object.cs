// Stand-in for Unity's Object: name, null-like when destroyed, Instantiate (deep copy with remapped references), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            if (t > 0) Engine.delayedDestroys.Add((obj, Time.time + t)); else Engine.destroyQueue.Add(obj);
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity honours DontDestroyOnLoad only for a root GameObject or a component on one,
            // and warns otherwise. This stub instead marks the root of whatever object it is given
            // as kept.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static Object FindObjectOfType(Type t) => Engine.FindLive(t).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        // Like Unity, the array is of the asked type, so `FindObjectsOfType(typeof(T)) as T[]` works.
        public static Object[] FindObjectsOfType(Type t)
        {
            var live = Engine.FindLive(t).ToArray();
            if (!typeof(Object).IsAssignableFrom(t)) return live;
            var a = (Object[])Array.CreateInstance(t, live.Length);
            Array.Copy(live, a, live.Length);
            return a;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindLive(typeof(T)).Cast<T>().ToArray();
    }

    public static partial class Engine
    {
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();

        internal static IEnumerable<Object> FindLive(Type t)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || go.IsAsset || !go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.comps.ToArray()) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A non-scene Object is cloned with MemberwiseClone, so its arrays, lists and
                // other reference fields stay shared with the original. Unity's Instantiate writes
                // the serialized fields into a new object instead.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.destroyed = false; copy.name = original.name + "(Clone)"; return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            suspend++;
            try
            {
                var root = CopyTree(srcGo, null, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, c.GetType(), map);
                root.name = srcGo.name + "(Clone)";
                root.transform.position = pos ?? srcGo.transform.position;
                root.transform.rotation = rot ?? srcGo.transform.rotation;
            }
            finally { suspend--; }
            var r = (GameObject)map[srcGo];
            if (suspend == 0) Refresh(r);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelf0 = src.activeSelf;
            map[src] = go; map[src.transform] = go.transform;
            var t = go.transform; t.p = parent;
            if (parent != null) parent.children.Add(t);
            t.lp = src.transform.lp; t.lr = src.transform.lr; t.ls = src.transform.ls;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go; n.en = c.en; go.comps.Add(n); map[c] = n;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (var ch in src.transform.children.ToArray()) if (!ch.gameObject.destroyed) CopyTree(ch.gameObject, t, map);
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && Array.IndexOf(engineBases, t) < 0; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map)
        {
            foreach (var f in Fields(t))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length); map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                var n = Activator.CreateInstance(t); map[v] = n;
                if (v is IList l) foreach (var e in l) ((IList)n).Add(CopyValue(e, map));
                else foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)n)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return n;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
            {
                // A serializable object reached twice maps to one shared copy through map. Unity's
                // plain serialization, without [SerializeReference], writes a separate copy for
                // each reference.
                var n = RuntimeHelpers.GetUninitializedObject(t); map[v] = n;
                for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            return v;
        }

        // Unity's serialized-field defaults for a freshly added component.
        internal static void ApplyDefaults(object o, Type t, HashSet<Type> path)
        {
            foreach (var f in t == o.GetType() && o is Component ? Fields(t) : AllFields(t))
            {
                if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(o) != null) continue;
                var ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(o, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                         && !ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) != null && path.Add(ft))
                {
                    var n = Activator.CreateInstance(ft); f.SetValue(o, n);
                    ApplyDefaults(n, ft, path); path.Remove(ft);
                }
            }
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }
    }
}
