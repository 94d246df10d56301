// Stand-in for the engine's orthographic Camera, Screen size and CullingGroup visibility callbacks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Always projects orthographically and ignores the transform's rotation, unlike the engine's
    /// camera, which honours perspective and rotation.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        float aspectOverride;

        public float aspect
        {
            get { return aspectOverride > 0 ? aspectOverride : (float)Screen.width / Screen.height; }
            set { aspectOverride = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (Component c in EngineLoop.LiveComponents())
                    if (c is Camera cam && cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        internal Vector2 HalfView { get { return new Vector2(orthographicSize * aspect, orthographicSize); } }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            Vector2 h = HalfView;
            return new Vector3(p.x + (v.x * 2 - 1) * h.x, p.y + (v.y * 2 - 1) * h.y, p.z + v.z);
        }
    }

    /// <summary>
    /// Width and height are settable here for the host, while the engine's are read-only.
    /// </summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 pos, float rad) { position = pos; radius = rad; }
    }

    /// <summary>
    /// Exposes only index and isVisible; the engine's event also reports wasVisible,
    /// hasBecomeVisible and distance bands.
    /// </summary>
    public struct CullingGroupEvent
    {
        internal int i;
        internal bool now, was;
        public int index { get { return i; } }
        public bool isVisible { get { return now; } }
    }

    public class CullingGroup : IDisposable
    {
        public delegate void StateChanged(CullingGroupEvent sphere);

        static readonly List<CullingGroup> live = new List<CullingGroup>();
        BoundingSphere[] spheres;
        bool[] visible = new bool[0];
        int count;

        public Camera targetCamera { get; set; }
        public StateChanged onStateChanged { get; set; }

        public CullingGroup() { live.Add(this); }
        public void Dispose() { live.Remove(this); spheres = null; onStateChanged = null; }

        public void SetBoundingSpheres(BoundingSphere[] array) { spheres = array; count = array == null ? 0 : array.Length; }
        public void SetBoundingSphereCount(int count) { this.count = count; }

        // Once a frame: tests the spheres against the target camera's view and reports the ones whose visibility changed.
        internal static void UpdateAll()
        {
            foreach (CullingGroup g in live.ToArray())
            {
                Camera cam = g.targetCamera;
                if (!live.Contains(g) || cam == null || !cam.isActiveAndEnabled || g.spheres == null) continue;
                Vector3 p = cam.transform.position;
                Vector2 h = cam.HalfView;
                int n = Math.Min(g.count, g.spheres.Length);
                if (g.visible.Length < n) Array.Resize(ref g.visible, n);
                for (int i = 0; i < n; i++)
                {
                    BoundingSphere s = g.spheres[i];
                    // Visibility is measured as a 2D distance from the view rectangle, ignoring z,
                    // whereas the engine tests each sphere against the camera frustum.
                    float dx = Math.Max(Math.Abs(s.position.x - p.x) - h.x, 0), dy = Math.Max(Math.Abs(s.position.y - p.y) - h.y, 0);
                    bool seen = dx * dx + dy * dy <= s.radius * s.radius;
                    if (seen == g.visible[i]) continue;
                    g.visible[i] = seen;
                    var e = new CullingGroupEvent { i = i, now = seen, was = !seen };
                    try { g.onStateChanged?.Invoke(e); }
                    catch (Exception ex)
                    {
                        EngineLoop.Errors.Add(ex);
                        Console.Error.WriteLine("[engine] " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
                    }
                }
            }
        }
    }
}
