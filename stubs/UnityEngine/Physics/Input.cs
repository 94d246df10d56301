// Stand-in for the engine's Input: keys and the mouse, pressed by the host before the frame that should see them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist. The axes are fixed to arrows and WASD instead of coming from the
    /// engine's Input Manager settings.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool tapping;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        static float Axis(KeyCode arrow, KeyCode letter) { return held.Contains(arrow) || held.Contains(letter) ? 1 : 0; }

        // Host side.
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }

        /// <summary>
        /// EndFrame releases the tap, so no frame after the next one sees the button held.
        /// </summary>
        public static void Tap(Vector2 screenPoint)
        {
            mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0);
            held.Add(KeyCode.Mouse0);
            down.Add(KeyCode.Mouse0);
            tapping = true;
        }

        internal static void EndFrame()
        {
            down.Clear();
            if (tapping) { held.Remove(KeyCode.Mouse0); tapping = false; }
        }

        internal static void Reset() { held.Clear(); down.Clear(); tapping = false; mousePosition = Vector3.zero; }
    }
}
