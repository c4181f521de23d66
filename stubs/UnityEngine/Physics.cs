// Stand-in for Unity's physics, plain: box-shaped colliders, trigger enter/exit between overlapping boxes,
// CharacterController over the ground plane y = 0, Raycast and SphereCast against the boxes.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        static int ids;
        internal readonly int id = ++ids;
        public bool isTrigger;
        public bool enabled { get => en; set => en = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        // World box of a local box (center, size) under this transform.
        internal Bounds Box(Vector3 c, Vector3 size)
        {
            var t = transform; var s = t.lossyScale; var r = t.rotation;
            Vector3 e = Vector3.Scale(size, s) * 0.5f, ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(c), ext * 2);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => Box(center, size);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2, radius = 0.5f;
        public bool isGrounded { get; private set; }
        public override Bounds bounds => Box(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            t.position += motion;
            float bottom = bounds.min.y;
            if (bottom < 0) t.position += new Vector3(0, -bottom, 0);
            isGrounded = bottom <= 1e-4f;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();
        // The layer collision matrix of the project's settings: pairs of layers that never meet.
        internal static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var k = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.objects)
                if (!g.destroyed && !g.IsAsset && g.activeInHierarchy)
                    foreach (var c in g.comps) if (c is Collider k && k.en && !k.destroyed) list.Add(k);
            return list;
        }

        internal static void Simulate()
        {
            var cols = Colliders();
            var bs = new List<(Collider c, Bounds b)>();
            foreach (var c in cols) bs.Add((c, c.bounds));
            bs.Sort((a, b) => a.b.min.x.CompareTo(b.b.min.x));
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < bs.Count; i++)
            {
                float maxX = bs[i].b.max.x;
                for (int j = i + 1; j < bs.Count && bs[j].b.min.x <= maxX; j++)
                {
                    Collider a = bs[i].c, b = bs[j].c;
                    // Any pair with a trigger reports enter and exit here. Unity sends trigger
                    // messages only when at least one of the two has a Rigidbody or is a
                    // CharacterController. Non-trigger pairs send nothing, where Unity can send
                    // OnCollision messages.
                    if ((a.isTrigger || b.isTrigger) && a.go != b.go && !ignoredLayers.Contains((Math.Min(a.go.layer, b.go.layer), Math.Max(a.go.layer, b.go.layer))) && bs[i].b.Intersects(bs[j].b))
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            var nowSet = new HashSet<(Collider, Collider)>(now);
            var gone = new List<(Collider, Collider)>();
            foreach (var p in pairs) if (!nowSet.Contains(p)) gone.Add(p);
            gone.Sort((x, y) => x.Item1.id != y.Item1.id ? x.Item1.id.CompareTo(y.Item1.id) : x.Item2.id.CompareTo(y.Item2.id));
            foreach (var (a, b) in gone)
            {
                pairs.Remove((a, b));
                if (!a.destroyed) Engine.Send(a.go, "OnTriggerExit", b);
                if (!b.destroyed) Engine.Send(b.go, "OnTriggerExit", a);
            }
            foreach (var (a, b) in now)
            {
                if (!pairs.Add((a, b))) continue;
                if (a.destroyed || b.destroyed || !a.en || !b.en) continue;
                Engine.Send(a.go, "OnTriggerEnter", b);
                if (!a.destroyed && !b.destroyed) Engine.Send(b.go, "OnTriggerEnter", a);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(ray.origin, ray.direction, 0, out hit, maxDistance, layerMask);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Cast(origin, direction, radius, out hit, maxDistance, layerMask);

        // Slab test of the ray against each box (grown by the radius); a box the ray starts inside is not hit.
        static bool Cast(Vector3 o, Vector3 dir, float radius, out RaycastHit hit, float maxDist, int mask)
        {
            hit = default;
            var d = dir.normalized;
            if (d == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (var c in Colliders())
            {
                if ((mask & (1 << c.go.layer)) == 0) continue;
                var b = c.bounds; b.extents += Vector3.one * radius;
                Vector3 mn = b.min, mx = b.max;
                float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity; int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) miss = true; continue; }
                    float a = (mn[i] - o[i]) / d[i], z = (mx[i] - o[i]) / d[i];
                    if (a > z) (a, z) = (z, a);
                    if (a > t0) { t0 = a; axis = i; }
                    if (z < t1) t1 = z;
                    if (t0 > t1) miss = true;
                }
                if (miss || t0 < 0 || t0 > maxDist || t0 >= best) continue;
                best = t0;
                var n = Vector3.zero; n[axis] = d[axis] > 0 ? -1 : 1;
                // For SphereCast, point is the sphere's centre where it meets the grown box, and
                // normal is that box's face normal. Unity gives the contact point on the
                // collider's surface.
                hit = new RaycastHit { point = o + d * t0, normal = n, distance = t0, collider = c };
            }
            return hit.collider != null;
        }
    }
}
