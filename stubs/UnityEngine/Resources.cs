// Stand-in for Unity's Resources and TextAsset: loads the assets the host registered with Engine.RegisterResource.
using System;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // The asset itself if it is of the type, else the component of that type on a prefab.
        static Object As(Object a, Type t)
        {
            if (t.IsInstanceOfType(a)) return a;
            return a is GameObject g && (typeof(Component).IsAssignableFrom(t) || t.IsInterface) ? g.GetComponent(t) : null;
        }
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type t)
        {
            path = path.Trim('/');
            foreach (var (p, a) in Engine.resources) if (p == path && !a.destroyed) { var r = As(a, t); if (r != null) return r; }
            return null;
        }
        public static Object[] LoadAll(string path, Type t)
        {
            path = path.Trim('/');
            var list = new List<Object>();
            foreach (var (p, a) in Engine.resources)
                if (!a.destroyed && (path == "" || p.StartsWith(path + "/", StringComparison.Ordinal)) && As(a, t) is Object r) list.Add(r);
            return list.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
    }
}
