// Stand-in for the engine's 2D colliders: axis-aligned boxes and circles placed by their transform.
namespace UnityEngine
{
    // A collider's world shape: a box (c = centre, h = half size) or a circle (h.x = radius).
    internal struct Shape2D { public Vector2 c, h; public bool circle; }

    /// <summary>
    /// Shapes ignore the transform's rotation, so a rotated box stays axis-aligned here, unlike the
    /// engine's rotated box colliders.
    /// </summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Shape2D Shape { get; }
        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

        internal Vector2 WorldCenter
        {
            get { Vector3 p = transform.position, s = transform.lossyScale; return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y); }
        }

        public Bounds bounds
        {
            get
            {
                Shape2D s = Shape;
                Vector2 h = s.circle ? new Vector2(s.h.x, s.h.x) : s.h;
                return new Bounds(new Vector3(s.c.x, s.c.y, transform.position.z), new Vector3(h.x * 2, h.y * 2, 0));
            }
        }

        public bool OverlapPoint(Vector2 point) { return Live && Physics2D.Contains(Shape, point); }

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            if (!Live) return 0;
            int count = 0;
            Shape2D shape = Shape;
            int mask = contactFilter.useLayerMask ? contactFilter.layerMask.value : ~0;
            foreach (Collider2D other in Physics2D.Colliders(mask, contactFilter.useTriggers))
                if (!ReferenceEquals(other, this) && count < results.Length && Physics2D.Overlap(shape, other.Shape)) results[count++] = other;
            return count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Shape2D Shape
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Shape2D { c = WorldCenter, h = new Vector2(size.x * System.Math.Abs(s.x) / 2, size.y * System.Math.Abs(s.y) / 2) };
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D Shape
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
                return new Shape2D { c = WorldCenter, h = new Vector2(r, r), circle = true };
            }
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers, useLayerMask;
        public LayerMask layerMask;
    }
}
