// Stand-in for the Unity engine (not rebuilt): Input as the host sets it; no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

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

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) keys.Remove(key);
            else if (keys.Add(key)) keysDown.Add(key);
        }
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void EndFrame() { buttonsDown.Clear(); keysDown.Clear(); }

        internal static void Reset()
        {
            axes.Clear(); buttons.Clear(); buttonsDown.Clear(); keys.Clear(); keysDown.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
