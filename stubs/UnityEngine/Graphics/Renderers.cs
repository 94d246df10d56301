// Stand-in for the engine's renderers and sprites: they hold what would be drawn (colours, points, sprite) and draw nothing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Sprite(Rect rect = default(Rect), float pixelsPerUnit = 100f) { this.rect = rect; this.pixelsPerUnit = pixelsPerUnit; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;

        // World box of the sprite's rect (pivot at its centre) scaled by the transform; rotation is ignored.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                float ppu = sprite.pixelsPerUnit;
                return new Bounds(transform.position, new Vector3(Math.Abs(sprite.rect.width / ppu * s.x), Math.Abs(sprite.rect.height / ppu * s.y), 0));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace = true;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount
        {
            get { return points.Length; }
            set { Vector3[] p = points; Array.Resize(ref p, Math.Max(0, value)); points = p; }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }
}
