// Stand-in for the Unity engine (not rebuilt): Input as the host sets it; no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;

        public static void SetAxisRaw(string axis, float value) => axes[axis] = value;
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float v) ? v : 0f;

        // Going down counts for GetButtonDown until the end of the next frame run.
        public static void SetButton(string button, bool down)
        {
            if (!down) buttons.Remove(button);
            else if (buttons.Add(button)) buttonsDown.Add(button);
        }
        public static bool GetButton(string button) => buttons.Contains(button);
        public static bool GetButtonDown(string button) => buttonsDown.Contains(button);

        // The host presses no keys.
        public static bool GetKeyDown(KeyCode key) => false;

        internal static void EndFrame() { buttonsDown.Clear(); }

        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); buttonsDown.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
