// Stand-in for Unity's Input: keys, mouse buttons and axes read from a state that the host or a test sets; nothing is pressed by default.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        // Host side: press or release a key; GetKeyDown/GetKeyUp see the change during the next frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_Held.Add(key)) s_Down.Add(key);
            if (!pressed && s_Held.Remove(key)) s_Up.Add(key);
        }

        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return s_Held.Contains(KeyCode.Mouse0 + button); }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear();
            EndFrame();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
