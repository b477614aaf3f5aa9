// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: PlayerPrefs, kept in a file (PlayerPrefs.json) in the save folder, so a second run finds the first run's save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
namespace UnityEngine
{
    public static class PlayerPrefs {
        static string s_folder;
        static Dictionary<string, string[]> s_prefs;   // key -> [kind ("s", "i", "f"), value]

        /// <summary>The save folder: set by the start or the tests; else $UNITY_SAVE_DIR; else ./save.</summary>
        public static string SaveFolder {
            get { return s_folder ??= Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_SAVE_DIR") is string d && d != "" ? d : "save"); }
            set { s_folder = value == null ? null : Path.GetFullPath(value); s_prefs = null; }
        }
        static string FilePath { get { return Path.Combine(SaveFolder, "PlayerPrefs.json"); } }
        static Dictionary<string, string[]> Prefs {
            get {
                if (s_prefs == null)
                    s_prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
                return s_prefs;
            }
        }
        static string Get(string k, string kind) { return Prefs.TryGetValue(k, out string[] v) && v[0] == kind ? v[1] : null; }
        static void Set(string k, string kind, string v) { Prefs[k] = new[] { kind, v }; Save(); }

        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void DeleteKey(string k) { if (Prefs.Remove(k)) Save(); }
        public static bool HasKey(string k) { return Prefs.ContainsKey(k); }
        public static void Save() { Directory.CreateDirectory(SaveFolder); File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
        public static string GetString(string k) { return GetString(k, ""); }
        public static string GetString(string k, string d) { return Get(k, "s") ?? d; }
        public static int GetInt(string k) { return GetInt(k, 0); }
        public static int GetInt(string k, int d) { string v = Get(k, "i"); return v == null ? d : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string k) { return GetFloat(k, 0f); }
        public static float GetFloat(string k, float d) { string v = Get(k, "f"); return v == null ? d : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string k, string v) { Set(k, "s", v ?? ""); }
        public static void SetInt(string k, int v) { Set(k, "i", v.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string k, float v) { Set(k, "f", v.ToString("R", CultureInfo.InvariantCulture)); }

        internal static void Reset() { s_prefs = null; }
    }
}
