// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Application: a desktop player; levels load at once (no scenes exist); URLs opened are recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, XBOX360, PS3, Android, NaCl, LinuxPlayer, FlashPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, WP8Player, BB10Player, TizenPlayer }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class Application {
        public static bool isPlaying = true, isEditor, isWebPlayer, isLoadingLevel, runInBackground, isMobilePlatform;
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string streamingAssetsPath = Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath = Path.GetTempPath(), absoluteURL = "", loadedLevelName = "", unityVersion = "4.6", bundleIdentifier, productName, companyName, version;
        public static int loadedLevel, targetFrameRate = -1, levelCount;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = Language();
        static SystemLanguage Language() {
            CultureInfo c = CultureInfo.CurrentUICulture;
            while (!c.IsNeutralCulture && c.Parent.Name != "") c = c.Parent;
            return Enum.TryParse(c.EnglishName.Split(' ')[0], out SystemLanguage l) ? l : SystemLanguage.English;
        }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The save folder (PlayerPrefs.SaveFolder).</summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(PlayerPrefs.SaveFolder); return PlayerPrefs.SaveFolder; } }
        /// <summary>Every URL the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>True once the game called Quit.</summary>
        public static bool quitRequested { get; private set; }

        // A level load replaces the scene (objects kept by DontDestroyOnLoad stay); there is no level content to load.
        public static void LoadLevel(string n) { Load(n, -1, false); }
        public static void LoadLevel(int n) { Load(null, n, false); }
        public static void LoadLevelAdditive(string n) { Load(n, -1, true); }
        public static void LoadLevelAdditive(int n) { Load(null, n, true); }
        public static AsyncOperation LoadLevelAsync(string n) { LoadLevel(n); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int n) { LoadLevel(n); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAdditiveAsync(string n) { LoadLevelAdditive(n); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAdditiveAsync(int n) { LoadLevelAdditive(n); return new AsyncOperation(); }
        static void Load(string name, int index, bool additive) {
            Debug.Log("LoadLevel" + (additive ? "Additive " : " ") + (name ?? index.ToString()));
            if (additive) return;
            foreach (GameObject g in EngineLoop.s_objects.ToArray()) if (g.transform.parent is null && !g.m_keepOnLoad) Object.DestroyImmediate(g);
            loadedLevelName = name ?? ""; loadedLevel = index;
            Time.LevelLoaded();
            // OnLevelWasLoaded gets 0 for a level loaded by name, since there is no level list to
            // look the name up in; the engine passes the loaded level's build index.
            EngineLoop.SendToAll("OnLevelWasLoaded", Math.Max(index, 0));
        }

        public static void OpenURL(string u) { OpenedURLs.Add(u); Debug.Log("OpenURL " + u); }
        public static void Quit() { if (!quitRequested) EngineLoop.SendToAll("OnApplicationQuit", null); quitRequested = true; }
        /// <summary>
        /// ExternalCall and ExternalEval do nothing here, and CaptureScreenshot writes no file,
        /// unlike the engine, which runs browser script in the web player and saves the screen as a
        /// PNG.
        /// </summary>
        public static void ExternalCall(string f, params object[] a) {}
        public static void ExternalEval(string s) {}
        public static void CaptureScreenshot(string f) {}
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback s_logCallback;
        public static void RegisterLogCallback(LogCallback h) { s_logCallback = h; }

        internal static void Reset() { OpenedURLs.Clear(); quitRequested = false; loadedLevelName = ""; loadedLevel = 0; s_logCallback = null; }
    }
}
