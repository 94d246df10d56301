// Stand-in for the engine's 2D physics queries, trigger messages, layer masks and raycast hits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Each query scans every live component, with no broadphase. Unlike the engine, it ignores the
    /// layer collision matrix and sends only OnTriggerEnter2D, with no stay, exit or collision
    /// messages.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;

        /// <summary>
        /// There is no minDepth or maxDepth filter, so a collider's z never affects whether it is
        /// hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            float length = direction.magnitude;
            Vector2 d = length > 1e-9f ? direction / length : Vector2.zero;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask, queriesHitTriggers))
            {
                Shape2D s = c.Shape;
                if (Contains(s, origin))
                {
                    if (queriesStartInColliders) hits.Add(new RaycastHit2D { point = origin, normal = -d, distance = 0, collider = c });
                }
                else if (d != Vector2.zero && Cast(s, origin, d, out float t, out Vector2 normal) && t <= distance)
                    hits.Add(new RaycastHit2D { point = origin + d * t, normal = normal, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Raycast(start, d, d.magnitude, layerMask);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Colliders(layerMask, queriesHitTriggers)) if (Contains(c.Shape, point)) return c;
            return null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var circle = new Shape2D { c = point, h = new Vector2(radius, radius), circle = true };
            return Colliders(layerMask, queriesHitTriggers).Where(c => Overlap(circle, c.Shape)).ToArray();
        }

        // Enabled colliders on active scene objects whose layer is in the mask (triggers only if asked).
        internal static List<Collider2D> Colliders(int layerMask, bool triggers)
        {
            var found = new List<Collider2D>();
            foreach (Component c in EngineLoop.LiveComponents())
                if (c is Collider2D col && col.Live && (layerMask & (1 << col.gameObject.layer)) != 0 && (triggers || !col.isTrigger)) found.Add(col);
            return found;
        }

        internal static bool Contains(Shape2D s, Vector2 p)
        {
            if (s.circle) return (p - s.c).sqrMagnitude <= s.h.x * s.h.x;
            return Math.Abs(p.x - s.c.x) <= s.h.x && Math.Abs(p.y - s.c.y) <= s.h.y;
        }

        internal static bool Overlap(Shape2D a, Shape2D b)
        {
            if (a.circle && b.circle) return (a.c - b.c).sqrMagnitude < (a.h.x + b.h.x) * (a.h.x + b.h.x);
            if (a.circle) { Shape2D t = a; a = b; b = t; }
            if (!b.circle) return Math.Abs(a.c.x - b.c.x) < a.h.x + b.h.x && Math.Abs(a.c.y - b.c.y) < a.h.y + b.h.y;
            var nearest = new Vector2(Math.Clamp(b.c.x, a.c.x - a.h.x, a.c.x + a.h.x), Math.Clamp(b.c.y, a.c.y - a.h.y, a.c.y + a.h.y));
            return (nearest - b.c).sqrMagnitude < b.h.x * b.h.x || Contains(a, b.c);
        }

        // Where a ray from outside the shape (unit direction d) first enters it.
        static bool Cast(Shape2D s, Vector2 o, Vector2 d, out float t, out Vector2 normal)
        {
            t = 0; normal = Vector2.zero;
            if (s.circle)
            {
                Vector2 m = o - s.c;
                float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.h.x * s.h.x, disc = b * b - c;
                if (disc < 0 || b > 0) return false;
                t = -b - MathF.Sqrt(disc);
                normal = (o + d * t - s.c).normalized;
                return t >= 0;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = (axis == 0 ? s.c.x : s.c.y) - (axis == 0 ? s.h.x : s.h.y), hi = lo + 2 * (axis == 0 ? s.h.x : s.h.y);
                if (Math.Abs(da) < 1e-12f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (Math.Min(t1, t2) > tMin)
                {
                    tMin = Math.Min(t1, t2);
                    float n = da > 0 ? -1 : 1;
                    normal = axis == 0 ? new Vector2(n, 0) : new Vector2(0, n);
                }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            t = tMin;
            return tMin <= tMax && tMin >= 0;
        }

        sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return (ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2)) || (ReferenceEquals(x.Item1, y.Item2) && ReferenceEquals(x.Item2, y.Item1));
            }
            public int GetHashCode((Collider2D, Collider2D) p) { return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2); }
        }

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        // Sends OnTriggerEnter2D to both sides of every pair (at least one a trigger, on different objects) that began to overlap.
        internal static void UpdateTriggers()
        {
            // Pairs fire even when neither object has a Rigidbody2D, which the engine requires for
            // trigger messages. Every layer meets every other layer here.
            List<Collider2D> all = Colliders(AllLayers, true);
            var now = new HashSet<(Collider2D, Collider2D)>(touching.Comparer);
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a.Shape, b.Shape)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                EngineLoop.SendToObject(a.gameObject, "OnTriggerEnter2D", b, true);
                EngineLoop.SendToObject(b.gameObject, "OnTriggerEnter2D", a, true);
            }
        }
    }

    /// <summary>
    /// Has no fraction, centroid or rigidbody, which the engine's hit also reports.
    /// </summary>
    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
        int mask;

        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int value) { return new LayerMask { mask = value }; }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            foreach (string n in layerNames) { int layer = NameToLayer(n); if (layer >= 0) result |= 1 << layer; }
            return result;
        }

        /// <summary>Host side: names a layer (0-31) as the project's tag manager would, e.g. SetLayerName(8, "Obstacle").</summary>
        public static void SetLayerName(int layer, string name) { names[layer] = name; }
    }
}
