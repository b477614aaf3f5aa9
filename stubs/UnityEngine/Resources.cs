// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Resources.Load from the Resources/ folder next to the program; asset bundles (none can be read here).
// Text files (.xml, .txt, .bytes, .json) load as TextAssets. A missing asset is a blank placeholder named after
// its path: a new inactive GameObject for a prefab (asked as GameObject, or a "<path>.prefab" file there when no
// type is given), a blank object of another asked type when it can be made, else null; never a fake of its contents.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace UnityEngine
{
    public class TextAsset : Object {
        public byte[] bytes;
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
    }
    public static class Resources {
        static readonly string[] s_textExtensions = { ".xml", ".txt", ".bytes", ".json" };
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string p) { return Load(p, typeof(Object)); }
        public static T Load<T>(string p) where T : Object { return (T)Load(p, typeof(T)); }
        public static Object Load(string p, Type t) {
            string key = t.FullName + ":" + p;
            if (s_loaded.TryGetValue(key, out Object o) && o) return o;
            foreach (string ext in s_textExtensions) {
                string f = Path.Combine(Folder, p + ext);
                if (File.Exists(f) && t.IsAssignableFrom(typeof(TextAsset))) return s_loaded[key] = new TextAsset { m_name = Path.GetFileName(p), bytes = File.ReadAllBytes(f) };
            }
            // Without a type, only a file tells what the asset is: a ".prefab" file stands for a prefab.
            if (t == typeof(Object) && !File.Exists(Path.Combine(Folder, p + ".prefab"))) return MissingPrefab == null ? null : (s_loaded[key] = MissingPrefab(p));
            return s_loaded[key] = Placeholder(Path.GetFileName(p), t);
        }
        /// <summary>Set by the start, which plays the scene's part: the placeholder for a missing asset asked
        /// without a type, when the start knows what it is (the game's views, a mini-game's terrain), or null.</summary>
        public static Func<string, Object> MissingPrefab;
        static Object Placeholder(string name, Type t) {
            if (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
                var go = new GameObject(name);
                EngineLoop.s_objects.Remove(go);
                go.m_isAsset = true; go.m_activeSelf = false;
                if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform)) return t.IsAbstract ? null : go.AddComponent(t);
                return t == typeof(Component) || t == typeof(Transform) ? go.transform : go;
            }
            if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        public static Object[] LoadAll(string p) { return LoadAll(p, typeof(Object)); }
        public static Object[] LoadAll(string p, Type t) {
            var r = new List<Object>();
            string dir = Path.Combine(Folder, p);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (Array.IndexOf(s_textExtensions, Path.GetExtension(f)) >= 0 && Load(Path.Combine(p, Path.GetFileNameWithoutExtension(f)), t) is TextAsset a) r.Add(a);
            return r.ToArray();
        }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
        public static void UnloadAsset(Object o) { foreach (var kv in new List<KeyValuePair<string, Object>>(s_loaded)) if (ReferenceEquals(kv.Value, o)) s_loaded.Remove(kv.Key); }
        public static Object[] FindObjectsOfTypeAll(Type t) {
            var r = new List<Object>(Array.FindAll(EngineLoop.SceneObjects(true), t.IsInstanceOfType));
            foreach (Object o in s_loaded.Values) if (t.IsInstanceOfType(o) && o) r.Add(o);
            return r.ToArray();
        }
        internal static void Reset() { s_loaded.Clear(); }
    }
    // Asset bundles cannot be read here: loading one gives nothing, as when the file is missing.
    public class AssetBundle : Object {
        public Object mainAsset;
        public static AssetBundle CreateFromFile(string p) { return null; }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] b) { return new AssetBundleCreateRequest(); }
        public Object Load(string n) { return null; }
        public Object Load(string n, Type t) { return null; }
        public AssetBundleRequest LoadAsync(string n, Type t) { return new AssetBundleRequest(); }
        public Object[] LoadAll() { return new Object[0]; }
        public Object[] LoadAll(Type t) { return new Object[0]; }
        public void Unload(bool u) {}
        public bool Contains(string n) { return false; }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle; }
    public class AssetBundleRequest : AsyncOperation { public Object asset; }
}
