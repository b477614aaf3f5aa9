// In-house framework helpers (global namespace unless noted)
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using BulkyPix.Unity;

public static class Utils {
    public class StringHolder { public StringHolder(string s) { str = s; } public string str; }
    public static void SetClipText(UMovieClipBase clip, string text) {}
    public static void SetClipText(UMovieClip clip, string childTag, string text) {}
    public static void SetClipVisible(UMovieClip clip, string childTag, bool visible) {}
    public static void SetLayerRecursively(this GameObject go, int layer, bool recursive = true) {}
    public static T AddSafeComponent<T>(this GameObject go) where T : Component { return null; }
    public static void SetWrapAnimationRecursively(GameObject go, WrapMode m) {}
    public static void EnableAnimationRecursively(GameObject go, bool enable) {}
    public static float GetBiggestAnimationTime(GameObject go) { return 0; }
    public static float GetBiggestAnimationTime(GameObject go, float f) { return 0; }
    public static float GetUpperAnimationTime(GameObject go) { return 0; }
    public static T GetComponentInChildren<T>(Component root) where T : Component { return null; }
    public static void RemoveChildren<T>(Transform t) where T : Component {}
    public static void RemoveComponents<T>(GameObject go) where T : Component {}
    public static bool IsForbiddenWord(string s) { return false; }
    public static void AutoFitAllTexts(GameObject go) {}
    public static Mesh createPlane(float size) { return null; }
}
public class MEServerDialog : MonoBehaviour {
    public static MEServerDialog Instance { get; }
    public static string m_sessid;
    public static string m_hash_key;
    public void computeCommand(string command, Action<MEHttpConnection> callback, Dictionary<string,string> json = null, Dictionary<string,bool> md5Fields = null, Dictionary<string,byte[]> files = null) {}
}
public class MEHttpConnection {
    public MEHTTP_STATE_t connexionState;
    public string m_result;
    public string connexionError;
}
public class MESound : MonoBehaviour {
    public static MESound Instance { get; }
    public AudioClip m_popUpSound;
    public void Init() {}
    public static AudioSource MusicSource { get; }
    public static float VolumeEffect { get; set; }
    public static float VolumeMusic { get; set; }
    public static void PlayOneShot(AudioClip c) {}
    public static void PlayOneShot(AudioClip c, float volume) {}
    public static void Mute(bool mute) {}
    public static void PlayFromString(string file) {}
}
public class MEConsole : MonoBehaviour {
    public static void Log(object msg) {}
    public static void Log(object msg, bool debugLog) {}
}
public static class MEUtilities {
    public static byte[] HexStringDecode(string s) { return null; }
    public static string encryptMsg(string msg, byte[] key, byte[] iv, ENCRYPT_METHOD_t method, System.Security.Cryptography.CipherMode mode) { return null; }
    public static string decryptMsg(string msg, byte[] key, byte[] iv, ENCRYPT_METHOD_t method, System.Security.Cryptography.CipherMode mode) { return null; }
    public static Vector2 GetResolution() { return Vector2.zero; }
    public static Vector2 GetScreenCenter() { return Vector2.zero; }
    public static Rect GetSafeFrame(Vector2 res) { return new Rect(); }
    public static float GetScreenDiagonal(Vector2 res, int dpi) { return 0; }
    public static Rect ConvertRect(Rect r, Vector2 res, Rect parent, MEGUIAlign align) { return r; }
}
[Serializable]
public class MEAction {
    public MEAction() {}
    public MEAction(Component c) {}
    public MEAction(MEAction other) {}
    public Component component;
    public MethodInfo method;
    public bool IsProperty { get; }
    public void ExecuteMethod() {}
    public void AddParamValue(Type t, object v) {}
    public void ResetParams() {}
    public void SetValue(string v) {}
    public bool GetBoolValue() { return false; }
    public int GetIntValue() { return 0; }
    public float GetFloatValue() { return 0; }
    public string GetStringValue() { return null; }
    public Rect GetRectValue() { return new Rect(); }
    public GUIStyle GetStyleValue() { return null; }
    public object GetObjectValue() { return null; }
    public List<string> GetListValuesReturned() { return null; }
}
public class MEComboBox {
    public MEComboBox() {}
    public int List(Rect r, GUIContent button, GUIContent[] items) { return 0; }
    public bool isClickedComboButton { get; }
    public int GetSelectedItemIndex() { return 0; }
    public void SetSelectedItemIndex(int i) {}
    public void SetActions(List<MEAction> a) {}
    public void SetButtonStyle(GUIStyle s) {}
    public void SetBoxStyle(GUIStyle s) {}
    public void SetListStyle(GUIStyle s) {}
}
public class BEPool<T> where T : Component {
    public BEPool(int capacity) {}
    public int Find(Predicate<T> match) { return -1; }
    public T Extract(int index, Transform parent, Vector3 pos, Vector3 scale) { return null; }
    public T Extract(int index, Transform parent, Vector3 pos, Vector3 scale, Vector3 euler) { return null; }
    public void RegisterInUse(T item) {}
    public void GiveBack(T item) {}
}
public static class MENotifications {
    public static void CancelAllLocalNotification() {}
    public static void RecordLocaleNotification(string msg, DateTime when) {}
}

namespace BulkyPix.Unity {
    public static class UTextManager {
        public static string GetText(string key) { return null; }
        public static void SetLanguage(string code2) {}
        public static UTextLanguage CurrentLanguage { get; }
    }
    public class UTextLanguage { public string code2; }
}
namespace BulkyPix.CoreLib {
    public static class DateTimeExtensions {
        public static double ConvertToUnixTimestamp(this DateTime d) { return 0; }
        public static DateTime ConvertFromUnixTimestamp(this double d) { return default(DateTime); }
    }
}
