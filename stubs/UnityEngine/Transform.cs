// Stand-in for Unity's Transform: a real hierarchy with local position/rotation/scale and world pose.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        /// <summary>
        /// In this stub the world position is built by calling the parent's TransformPoint down the
        /// chain and is set through InverseTransformPoint, so a parent with a zero scale axis maps
        /// that axis to 0.
        /// </summary>
        public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// This stub multiplies the parents' scales axis by axis and ignores their rotations; Unity
        /// derives lossyScale from the world matrix, so the two differ under a rotated,
        /// non-uniformly scaled parent.
        /// </summary>
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Transform parent { get => p; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == p) return;
            for (var t = parent; t != null; t = t.p) if (t == this) return;
            Vector3 wp = position, sc = lossyScale; Quaternion wr = rotation;
            p?.children.Remove(this);
            p = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(ps.x == 0 ? sc.x : sc.x / ps.x, ps.y == 0 ? sc.y : sc.y / ps.y, ps.z == 0 ? sc.z : sc.z / ps.z);
            }
            Engine.Refresh(gameObject);
        }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if ((t = next) == null) return null;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 v) { var l = lp + lr * Vector3.Scale(ls, v); return p == null ? l : p.TransformPoint(l); }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(lr) * ((p == null ? w : p.InverseTransformPoint(w)) - lp);
            return new Vector3(ls.x == 0 ? 0 : l.x / ls.x, ls.y == 0 ? 0 : l.y / ls.y, ls.z == 0 ? 0 : l.z / ls.z);
        }

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 v, Space s) => position += s == Space.Self ? rotation * v : v;
    }
}
