// Stand-in for the game engine's Input: keys, buttons, axes, mouse buttons, acceleration and gyro
// as the host set them (EngineHost.SetKey, ...). The held state is read once at the start of each
// frame; a Down or Up answer is true only in the frame the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // What the host holds down now, and what the current and the previous frame saw.
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        private static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttonsHeld = new HashSet<string>();
        private static HashSet<string> buttonsNow = new HashSet<string>();
        private static HashSet<string> buttonsBefore = new HashSet<string>();
        private static readonly HashSet<int> mouseHeld = new HashSet<int>();
        private static HashSet<int> mouseNow = new HashSet<int>();
        private static HashSet<int> mouseBefore = new HashSet<int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Gyroscope gyroscope = new Gyroscope();

        internal static Vector3 mousePosition;
        internal static Vector3 hostAcceleration;

        public static bool GetKey(KeyCode key)
        {
            return keysNow.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysNow.Contains(key) && !keysBefore.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsNow.Contains(buttonName) && !buttonsBefore.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !buttonsNow.Contains(buttonName) && buttonsBefore.Contains(buttonName);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseNow.Contains(button);
        }

        internal static bool GetMouseButtonDown(int button)
        {
            return mouseNow.Contains(button) && !mouseBefore.Contains(button);
        }

        /// <summary>The value the host set for that axis (0 when none).</summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static Vector3 acceleration
        {
            get { return hostAcceleration; }
        }

        public static Gyroscope gyro
        {
            get { return gyroscope; }
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            Set(keysHeld, key, down);
        }

        internal static void SetButton(string buttonName, bool down)
        {
            Set(buttonsHeld, buttonName, down);
        }

        internal static void SetMouseButton(int button, bool down)
        {
            Set(mouseHeld, button, down);
        }

        internal static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void SetGyroAttitude(Quaternion attitude)
        {
            gyroscope.hostAttitude = attitude;
        }

        internal static Quaternion GyroAttitude
        {
            get { return gyroscope.hostAttitude; }
        }

        private static void Set<T>(HashSet<T> held, T item, bool down)
        {
            if (down)
            {
                held.Add(item);
            }
            else
            {
                held.Remove(item);
            }
        }

        /// <summary>At the start of a frame: what was seen becomes the previous frame's, and the held state is read.</summary>
        internal static void BeginFrame()
        {
            keysBefore = keysNow;
            keysNow = new HashSet<KeyCode>(keysHeld);
            buttonsBefore = buttonsNow;
            buttonsNow = new HashSet<string>(buttonsHeld);
            mouseBefore = mouseNow;
            mouseNow = new HashSet<int>(mouseHeld);
        }

        internal static void Reset()
        {
            keysHeld.Clear();
            keysNow.Clear();
            keysBefore.Clear();
            buttonsHeld.Clear();
            buttonsNow.Clear();
            buttonsBefore.Clear();
            mouseHeld.Clear();
            mouseNow.Clear();
            mouseBefore.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
            hostAcceleration = Vector3.zero;
            gyroscope.enabled = false;
            gyroscope.hostAttitude = Quaternion.identity;
        }
    }
}
