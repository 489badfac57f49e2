// Stand-in for the Unity engine's Input: the host sets what is held (axes, buttons, keys, mouse)
// before each frame, and the game reads it through Unity's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps held axes, buttons, keys and the mouse position as static state that the host sets,
    /// and EndFrame copies what is held into last-frame sets, including nonzero axes and Fire1 from
    /// the left mouse button. The Down and Up queries compare against those sets, so EndFrame has
    /// to run between frames.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly HashSet<string> s_buttons = new HashSet<string>();
        static readonly HashSet<string> s_lastButtons = new HashSet<string>();
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_lastKeys = new HashSet<KeyCode>();
        static string[] s_joysticks = new string[0];
        static Vector3 s_lastMouse;

        public static Vector3 mousePosition { get; set; }

        // Host side: what is held in the coming frame.
        public static void SetAxis(string name, float value) { s_axes[name] = value; }
        public static void SetButton(string name, bool held) { if (held) s_buttons.Add(name); else s_buttons.Remove(name); }
        public static void SetKey(KeyCode key, bool held) { if (held) s_keys.Add(key); else s_keys.Remove(key); }
        public static void SetMouseButton(int button, bool held) { SetKey(KeyCode.Mouse0 + button, held); }
        public static void SetJoystickNames(params string[] names) { s_joysticks = names; }

        /// <summary>Releases everything that is held.</summary>
        public static void Reset()
        {
            s_axes.Clear();
            s_buttons.Clear();
            s_lastButtons.Clear();
            s_keys.Clear();
            s_lastKeys.Clear();
            s_joysticks = new string[0];
            mousePosition = s_lastMouse = Vector3.zero;
        }

        internal static void EndFrame()
        {
            s_lastButtons.Clear();
            foreach (string b in s_buttons) s_lastButtons.Add(b);
            foreach (string a in s_axes.Keys) if (s_axes[a] != 0) s_lastButtons.Add(a);
            if (s_keys.Contains(KeyCode.Mouse0)) s_lastButtons.Add("Fire1");
            s_lastKeys.Clear();
            foreach (KeyCode k in s_keys) s_lastKeys.Add(k);
            s_lastMouse = mousePosition;
        }

        public static float GetAxisRaw(string name)
        {
            float v;
            if (s_axes.TryGetValue(name, out v) && v != 0) return v;
            // The mouse axes are the pointer's movement since the last frame, at Unity's
            // default sensitivity of 0.1.
            if (name == "Mouse X") return (mousePosition.x - s_lastMouse.x) * 0.1f;
            if (name == "Mouse Y") return (mousePosition.y - s_lastMouse.y) * 0.1f;
            // An axis or button name that was never set gives 0 here, and false from GetButton,
            // whereas Unity throws an ArgumentException for a name not set up in its input
            // settings.
            return IsHeld(name) ? 1 : 0;
        }

        /// <summary>
        /// Returns the raw value, while Unity's GetAxis smooths keyboard and joystick axes toward
        /// it over time.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }

        static bool IsHeld(string button)
        {
            float v;
            if (s_buttons.Contains(button)) return true;
            if (s_axes.TryGetValue(button, out v) && v != 0) return true;
            // Fire1 is also the left mouse button, as in Unity's default input settings.
            return button == "Fire1" && s_keys.Contains(KeyCode.Mouse0);
        }

        public static bool GetButton(string name) { return IsHeld(name); }
        public static bool GetButtonDown(string name) { return IsHeld(name) && !s_lastButtons.Contains(name); }
        public static bool GetButtonUp(string name) { return !IsHeld(name) && s_lastButtons.Contains(name); }

        public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key) && !s_lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_keys.Contains(key) && s_lastKeys.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static string[] GetJoystickNames() { return s_joysticks; }
    }
}
