// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>A ray: origin and normalized direction.</summary>
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o + d * distance;
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", o, d);
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Unity gives the Transform of the hit collider's Rigidbody when there is one; this stub
        /// has no Rigidbody, so it always gives the collider's own Transform.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>Layer numbers by name over a fixed table.</summary>
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        /// <summary>
        /// The names come from this fixed table, not from the project's layer settings that Unity
        /// reads. The unset slots (3, 6, 7 and 15 to 31) count as unnamed, so NameToLayer gives -1
        /// and LayerToName gives an empty string for them.
        /// </summary>
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
            names[5] = "UI"; names[8] = "Ground"; names[9] = "Obstacle"; names[10] = "Npc"; names[11] = "Player";
            names[12] = "Monster"; names[13] = "Prop"; names[14] = "Pickup";
        }

        public int value { get; set; }
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        /// <summary>The layer number of that name, or -1.</summary>
        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
    }

    /// <summary>A collision shape on a GameObject; world shape from its Transform.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal abstract bool RaycastShape(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
        internal abstract void WorldBounds(out Vector3 min, out Vector3 max);

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            var s = (Collider)src;
            enabled = s.enabled;
            isTrigger = s.isTrigger;
        }
    }

    /// <summary>Sphere; its radius is scaled by the largest absolute lossyScale component.</summary>
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override bool RaycastShape(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 c = WorldCenter, oc = origin - c;
            float r = WorldRadius, b = Vector3.Dot(oc, dir), cc = Vector3.Dot(oc, oc) - r * r;
            if (cc < 0f) return false;  // starts inside: not reported, as in Unity
            float disc = b * b - cc;
            if (disc < 0f) return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f) return false;
            distance = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }

        internal override void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter, e = Vector3.one * WorldRadius;
            min = c - e; max = c + e;
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var s = (SphereCollider)src;
            center = s.center;
            radius = s.radius;
        }
    }

    /// <summary>Oriented box: center and size in local space, scaled by lossyScale.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Quaternion rot = transform.rotation;
            Vector3 c = WorldCenter, h = HalfExtents, local = Quaternion.Inverse(rot) * (p - c);
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + rot * local;
        }

        internal override bool RaycastShape(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Quaternion rot = transform.rotation, inv = Quaternion.Inverse(rot);
            Vector3 h = HalfExtents, o = inv * (origin - WorldCenter), d = inv * dir;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tEnter) { tEnter = t1; axis = i; }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (axis < 0 || tEnter < 0f) return false;  // starts inside (or behind): not reported
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            distance = tEnter;
            normal = rot * n;
            return true;
        }

        internal override void WorldBounds(out Vector3 min, out Vector3 max)
        {
            Quaternion rot = transform.rotation;
            Vector3 h = HalfExtents, c = WorldCenter;
            Vector3 ax = rot * Vector3.right, ay = rot * Vector3.up, az = rot * Vector3.forward;
            var e = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            min = c - e; max = c + e;
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var s = (BoxCollider)src;
            center = s.center;
            size = s.size;
        }
    }

    /// <summary>
    /// Queries against the enabled colliders of active live objects (trigger colliders
    /// included), and the per-frame OnTriggerEnter check run by Engine.Step.
    /// </summary>
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>
        /// These casts always hit trigger colliders. Unity follows Physics.queriesHitTriggers and
        /// takes a QueryTriggerInteraction argument; this stub offers neither.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, maxDistance, layerMask, out _);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, maxDistance, layerMask, out hitInfo);

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray.origin, ray.direction, maxDistance, layerMask, out _);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);

        /// <summary>Colliders whose shape meets the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var result = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if ((layerMask & (1 << c.go.layer)) != 0 && SphereMeets(position, radius, c)) result.Add(c);
            return result.ToArray();
        }

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 0.5f) return false;
            float best = maxDistance;
            bool any = false;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.go.layer)) == 0) continue;
                if (c.RaycastShape(origin, dir, out float d, out Vector3 n) && d <= best)
                {
                    best = d;
                    any = true;
                    hit = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
                }
            }
            return any;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
            {
                if (!g.LiveActive) continue;
                foreach (Component c in g.components)
                    if (c is Collider col && col.enabled) list.Add(col);
            }
            return list;
        }

        static bool SphereMeets(Vector3 center, float r, Collider c)
        {
            if (c is SphereCollider s)
            {
                float rr = r + s.WorldRadius;
                return (s.WorldCenter - center).sqrMagnitude <= rr * rr;
            }
            if (c is BoxCollider b) return (b.ClosestPoint(center) - center).sqrMagnitude <= r * r;
            return false;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return SphereMeets(sa.WorldCenter, sa.WorldRadius, b);
            if (b is SphereCollider sb) return SphereMeets(sb.WorldCenter, sb.WorldRadius, a);
            if (a is BoxCollider ba && b is BoxCollider bb) return BoxesOverlap(ba, bb);
            return false;
        }

        // Separating axis test of two oriented boxes.
        static bool BoxesOverlap(BoxCollider a, BoxCollider b)
        {
            Quaternion ra = a.transform.rotation, rb = b.transform.rotation;
            Vector3[] A = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            Vector3[] B = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            Vector3 ea = a.HalfExtents, eb = b.HalfExtents, t = b.WorldCenter - a.WorldCenter;
            var axes = new List<Vector3>(15);
            axes.AddRange(A);
            axes.AddRange(B);
            foreach (Vector3 u in A)
                foreach (Vector3 v in B)
                    axes.Add(Vector3.Cross(u, v));
            foreach (Vector3 L in axes)
            {
                if (L.sqrMagnitude < 1e-10f) continue;
                float pa = ea.x * Math.Abs(Vector3.Dot(A[0], L)) + ea.y * Math.Abs(Vector3.Dot(A[1], L)) + ea.z * Math.Abs(Vector3.Dot(A[2], L));
                float pb = eb.x * Math.Abs(Vector3.Dot(B[0], L)) + eb.y * Math.Abs(Vector3.Dot(B[1], L)) + eb.z * Math.Abs(Vector3.Dot(B[2], L));
                if (Math.Abs(Vector3.Dot(t, L)) > pa + pb) return false;
            }
            return true;
        }

        // Each frame: pairs (at least one trigger, not on the same GameObject) that overlap now
        // and did not last frame get OnTriggerEnter on both sides.
        internal static void UpdateTriggers()
        {
            List<Collider> cols = LiveColliders();
            int n = cols.Count;
            var min = new Vector3[n];
            var max = new Vector3[n];
            for (int i = 0; i < n; i++) cols[i].WorldBounds(out min[i], out max[i]);
            var order = new int[n];
            for (int i = 0; i < n; i++) order[i] = i;
            Array.Sort(order, (p, q) => min[p].x.CompareTo(min[q].x));

            var now = new HashSet<(int, int)>();
            var enters = new List<(Collider, Collider)>();
            for (int oi = 0; oi < n; oi++)
            {
                int i = order[oi];
                for (int oj = oi + 1; oj < n; oj++)
                {
                    int j = order[oj];
                    if (min[j].x > max[i].x) break;
                    Collider a = cols[i], b = cols[j];
                    // Unlike Unity, no Rigidbody is required. Unity sends trigger messages only
                    // when at least one collider of the pair has a Rigidbody, while here any pair
                    // with one trigger qualifies, including two static colliders.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.go, b.go)) continue;
                    if (min[j].y > max[i].y || min[i].y > max[j].y || min[j].z > max[i].z || min[i].z > max[j].z) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.instanceId < b.instanceId ? (a.instanceId, b.instanceId) : (b.instanceId, a.instanceId);
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add((a, b));
                }
            }
            // Pairs that stop overlapping simply drop out of the set. This stub never sends
            // OnTriggerStay or OnTriggerExit, unlike Unity, and a pair that separates and meets
            // again gets another OnTriggerEnter.
            touching = now;
            foreach (var (a, b) in enters)
            {
                Engine.SendTrigger(a, b);
                Engine.SendTrigger(b, a);
            }
        }

        internal static void ClearPairs() { touching = new HashSet<(int, int)>(); }
    }
}
