// Stand-in for UnityEngine.Input and KeyCode (engine, not rebuilt): no keyboard or mouse here; the host sets keys, mouse buttons, the pointer and axes, and the frame loop clears the one-frame state (Input.EndFrame).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(),
            up = new HashSet<KeyCode>(), releaseAfterFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static Vector3 mousePosition { get; private set; }
        /// <summary>"Mouse ScrollWheel" and any other axis the host set for this frame; 0 otherwise.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        // ---- stand-in only: the host's hands ----

        /// <summary>A key (or Mouse0..) goes down for the next frame and comes up after it.</summary>
        public static void Press(KeyCode key) { Hold(key); releaseAfterFrame.Add(key); }
        /// <summary>A mouse button (0 left, 1 right, 2 middle) goes down for the next frame and comes up after it.</summary>
        public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);
        /// <summary>A key goes down and stays held until Release.</summary>
        public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); releaseAfterFrame.Remove(key); }
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); releaseAfterFrame.Remove(key); }
        /// <summary>The pointer's screen position (screen space = the x, y of world positions here).</summary>
        public static void SetMouse(Vector3 position) => mousePosition = position;
        /// <summary>An axis (e.g. "Mouse ScrollWheel") holds this value for the next frame.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Called by the frame loop at the end of each frame: clears downs, ups and axes; pressed keys come up.</summary>
        public static void EndFrame()
        {
            down.Clear(); up.Clear(); axes.Clear();
            foreach (var k in releaseAfterFrame) if (held.Remove(k)) up.Add(k);
            releaseAfterFrame.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
    }
}
