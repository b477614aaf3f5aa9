// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Input, fed by the start (player/) or the tests: mouse, keys, touches, typed text.
// The "Down"/"Up" states and inputString last one frame: EngineLoop.Frame clears them at its end.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct Touch { public int fingerId, tapCount; public Vector2 position, deltaPosition, rawPosition; public float deltaTime; public TouchPhase phase; }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Backspace, Delete, Tab, Clear, Return, Pause, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, KeypadEnter, Menu, Mouse0, Mouse1, Mouse2, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt }
    public static class Input {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static Touch[] s_touches = new Touch[0];
        /// <summary>Set by the start: the mouse (screen pixels, origin bottom-left), typed text of this frame.</summary>
        public static Vector3 mousePosition, acceleration;
        public static string inputString = "";
        public static bool multiTouchEnabled, mousePresent = true;
        public static DeviceOrientation deviceOrientation;
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static Touch GetTouch(int i) { return s_touches[i]; }

        /// <summary>The start presses (true) or releases (false) a key; GetKeyDown/GetKeyUp see it for this frame.</summary>
        public static void SetKey(KeyCode k, bool pressed) {
            if (pressed && s_held.Add(k)) s_down.Add(k);
            if (!pressed && s_held.Remove(k)) s_up.Add(k);
        }
        /// <summary>The start presses or releases mouse button b (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int b, bool pressed) { SetKey(KeyCode.Mouse0 + b, pressed); }
        /// <summary>The start sets the touches of this frame; after the frame, Began/Moved ones turn Stationary and Ended ones go.</summary>
        public static void SetTouches(params Touch[] t) { s_touches = t ?? new Touch[0]; }

        public static bool GetKey(KeyCode k) { return s_held.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return s_down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return s_up.Contains(k); }
        public static bool GetKey(string k) { return GetKey(Key(k)); }
        public static bool GetKeyDown(string k) { return GetKeyDown(Key(k)); }
        public static bool GetKeyUp(string k) { return GetKeyUp(Key(k)); }
        static KeyCode Key(string k) {
            string n = k.Replace(" ", "");
            if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
            if (n == "enter") n = "KeypadEnter";
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "Arrow";
            if (Enum.TryParse(n, true, out KeyCode c)) return c;
            throw new ArgumentException("Input Key named: " + k + " is unknown");
        }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButtonUp(int b) { return GetKeyUp(KeyCode.Mouse0 + b); }
        public static float GetAxis(string a) { return 0; }
        public static bool GetButton(string a) { return false; }
        public static bool GetButtonDown(string a) { return false; }

        // A touch that began or moved is stationary next frame; one that ended is gone.
        internal static void EndFrame() {
            s_down.Clear(); s_up.Clear(); inputString = "";
            s_touches = Array.FindAll(s_touches, t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled);
            for (int i = 0; i < s_touches.Length; i++) { s_touches[i].phase = TouchPhase.Stationary; s_touches[i].deltaPosition = new Vector2(); }
        }
        internal static void Reset() { EndFrame(); s_held.Clear(); s_touches = new Touch[0]; mousePosition = acceleration = new Vector3(); TouchScreenKeyboard.Reset(); }
    }
}
