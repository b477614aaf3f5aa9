// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: the device: a 1024x768 desktop screen, no movie player, plain system and iOS values, the touch keyboard.
using System;
namespace UnityEngine
{
    public static class Screen {
        public static int width = 1024, height = 768, sleepTimeout = SleepTimeout.SystemSetting;
        public static float dpi = 96f;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight, showCursor = true, lockCursor;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        /// <summary>
        /// Lists only the current size, where the engine lists every full-screen resolution the
        /// display supports.
        /// </summary>
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }
        /// <summary>
        /// The new size takes effect at once here, while the engine switches only after the current
        /// frame has finished.
        /// </summary>
        public static void SetResolution(int w, int h, bool f) { width = w; height = h; fullScreen = f; }
    }
    public struct Resolution { public int width, height, refreshRate; }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Handheld {
        /// <summary>
        /// Plays nothing and returns false. On a handheld device the engine plays the movie.
        /// </summary>
        public static bool PlayFullScreenMovie(string p) { return false; }
        public static bool PlayFullScreenMovie(string p, Color c) { return false; }
        public static bool PlayFullScreenMovie(string p, Color c, FullScreenMovieControlMode m) { return false; }
        public static bool PlayFullScreenMovie(string p, Color c, FullScreenMovieControlMode m, FullScreenMovieScalingMode s) { return false; }
        public static void Vibrate() {}
        public static void StartActivityIndicator() {}
        public static void StopActivityIndicator() {}
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
    public static class SystemInfo {
        public static DeviceType deviceType = DeviceType.Desktop;
        public static string deviceUniqueIdentifier = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
        public static string deviceModel = "PC", deviceName = Environment.MachineName, operatingSystem = System.Runtime.InteropServices.RuntimeInformation.OSDescription, graphicsDeviceName = "";
        /// <summary>
        /// The memory sizes are fixed numbers here. The engine reports the machine's own.
        /// </summary>
        public static int systemMemorySize = 4096, graphicsMemorySize = 512, processorCount = Environment.ProcessorCount;
        public static bool supportsVibration, supportsAccelerometer;
    }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class iPhone { public static iPhoneGeneration generation; public static string vendorIdentifier = "", advertisingIdentifier = ""; public static bool advertisingTrackingEnabled; public static void SetNoBackupFlag(string p) {} }
    public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhone5C, iPhone5S, iPadAir1, iPadMini2Gen, iPhoneUnknown, iPadUnknown, iPodTouchUnknown }
    // The keyboard last opened takes the keys typed (Input.inputString): backspace erases, return closes it.
    public class TouchScreenKeyboard {
        static TouchScreenKeyboard s_open;
        public string text; public bool active, done, wasCanceled;
        public static bool hideInput, visible; public static Rect area;
        public static TouchScreenKeyboard Open(string t) { return Open(t, TouchScreenKeyboardType.Default, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k) { return Open(t, k, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a) { return Open(t, k, a, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m) { return Open(t, k, a, m, false, false, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s) { return Open(t, k, a, m, s, false, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s, bool al) { return Open(t, k, a, m, s, al, ""); }
        public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s, bool al, string p) {
            if (s_open != null) s_open.active = false;
            visible = true;
            return s_open = new TouchScreenKeyboard { text = t ?? "", active = true };
        }
        internal static void Feed(string keys) {
            if (s_open == null || !s_open.active || string.IsNullOrEmpty(keys)) return;
            foreach (char ch in keys) {
                if (ch == '\b') { if (s_open.text.Length > 0) s_open.text = s_open.text.Substring(0, s_open.text.Length - 1); }
                else if (ch == '\n' || ch == '\r') { s_open.done = true; s_open.active = false; visible = false; return; }
                else s_open.text += ch;
            }
        }
        internal static void Reset() { s_open = null; visible = false; }
    }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
}
