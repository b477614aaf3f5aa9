// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: object model, life cycle, frame loop, coroutines, time, application, input, PlayerPrefs, Resources, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public class Object {
        public string name; public HideFlags hideFlags;
        public static void Destroy(Object o) {} public static void Destroy(Object o, float t) {}
        public static void DestroyImmediate(Object o) {} public static void DestroyImmediate(Object o, bool b) {}
        public static void DontDestroyOnLoad(Object o) {}
        public static Object Instantiate(Object o) { return null; }
        public static Object Instantiate(Object o, Vector3 p, Quaternion q) { return null; }
        public static T Instantiate<T>(T o) where T : Object { return null; }
        public static Object FindObjectOfType(Type t) { return null; }
        public static T FindObjectOfType<T>() where T : Object { return null; }
        public static Object[] FindObjectsOfType(Type t) { return null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return null; }
        public int GetInstanceID() { return 0; }
        public static implicit operator bool(Object o) { return o != null; }
    }
    public enum HideFlags { None, HideInHierarchy, HideInInspector, DontSave, NotEditable, HideAndDontSave }
    public class Component : Object {
        public GameObject gameObject; public Transform transform; public string tag;
        public Renderer renderer; public AudioSource audio; public Collider collider; public Rigidbody rigidbody; public Camera camera; public Animation animation; public GUIText guiText; public GUITexture guiTexture;
        public T GetComponent<T>() where T : Component { return null; }
        public Component GetComponent(Type t) { return null; }
        public Component GetComponent(string t) { return null; }
        public T GetComponentInChildren<T>() where T : Component { return null; }
        public Component GetComponentInChildren(Type t) { return null; }
        public T[] GetComponentsInChildren<T>() where T : Component { return null; }
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component { return null; }
        public Component[] GetComponentsInChildren(Type t) { return null; }
        public Component[] GetComponentsInChildren(Type t, bool inactive) { return null; }
        public T[] GetComponents<T>() where T : Component { return null; }
        public Component[] GetComponents(Type t) { return null; }
        public T GetComponentInParent<T>() where T : Component { return null; }
        public void SendMessage(string m) {} public void SendMessage(string m, object v) {} public void SendMessage(string m, object v, SendMessageOptions o) {} public void SendMessage(string m, SendMessageOptions o) {}
        public void SendMessageUpwards(string m) {} public void SendMessageUpwards(string m, object v) {} public void SendMessageUpwards(string m, object v, SendMessageOptions o) {} public void SendMessageUpwards(string m, SendMessageOptions o) {}
        public void BroadcastMessage(string m) {} public void BroadcastMessage(string m, object v) {} public void BroadcastMessage(string m, object v, SendMessageOptions o) {} public void BroadcastMessage(string m, SendMessageOptions o) {}
        public bool CompareTag(string t) { return false; }
    }
    public class Behaviour : Component { public bool enabled; }
    public class MonoBehaviour : Behaviour {
        public bool useGUILayout;
        public Coroutine StartCoroutine(IEnumerator r) { return null; }
        public Coroutine StartCoroutine(string m) { return null; }
        public Coroutine StartCoroutine(string m, object v) { return null; }
        public void StopCoroutine(string m) {} public void StopCoroutine(IEnumerator r) {} public void StopAllCoroutines() {}
        public void Invoke(string m, float t) {} public void InvokeRepeating(string m, float t, float r) {} public void CancelInvoke() {} public void CancelInvoke(string m) {} public bool IsInvoking(string m) { return false; }
        public static void print(object o) {}
    }
    public class ScriptableObject : Object { public static ScriptableObject CreateInstance(Type t) { return null; } public static T CreateInstance<T>() where T : ScriptableObject { return null; } }
    public class Coroutine : YieldInstruction {}
    public class YieldInstruction {}
    public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float s) {} }
    public sealed class WaitForEndOfFrame : YieldInstruction {}
    public sealed class WaitForFixedUpdate : YieldInstruction {}
    public class GameObject : Object {
        public GameObject() {} public GameObject(string n) {} public GameObject(string n, params Type[] c) {}
        public Transform transform; public string tag; public int layer; public bool active; public bool activeSelf; public bool activeInHierarchy; public bool isStatic;
        public Renderer renderer; public AudioSource audio; public Collider collider; public Rigidbody rigidbody; public Camera camera; public Animation animation; public GUIText guiText; public GUITexture guiTexture; public GameObject gameObject;
        public T GetComponent<T>() where T : Component { return null; }
        public Component GetComponent(Type t) { return null; }
        public Component GetComponent(string t) { return null; }
        public T GetComponentInChildren<T>() where T : Component { return null; }
        public Component GetComponentInChildren(Type t) { return null; }
        public T[] GetComponentsInChildren<T>() where T : Component { return null; }
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component { return null; }
        public Component[] GetComponentsInChildren(Type t) { return null; }
        public Component[] GetComponentsInChildren(Type t, bool inactive) { return null; }
        public T[] GetComponents<T>() where T : Component { return null; }
        public Component[] GetComponents(Type t) { return null; }
        public T AddComponent<T>() where T : Component { return null; }
        public Component AddComponent(Type t) { return null; }
        public Component AddComponent(string t) { return null; }
        public void SetActive(bool b) {} public void SetActiveRecursively(bool b) {}
        public void SendMessage(string m) {} public void SendMessage(string m, object v) {} public void SendMessage(string m, object v, SendMessageOptions o) {} public void SendMessage(string m, SendMessageOptions o) {}
        public void SendMessageUpwards(string m) {} public void SendMessageUpwards(string m, object v) {} public void SendMessageUpwards(string m, object v, SendMessageOptions o) {}
        public void BroadcastMessage(string m) {} public void BroadcastMessage(string m, object v) {} public void BroadcastMessage(string m, object v, SendMessageOptions o) {} public void BroadcastMessage(string m, SendMessageOptions o) {}
        public bool CompareTag(string t) { return false; }
        public static GameObject Find(string n) { return null; }
        public static GameObject FindWithTag(string n) { return null; }
        public static GameObject FindGameObjectWithTag(string n) { return null; }
        public static GameObject[] FindGameObjectsWithTag(string n) { return null; }
        public static GameObject CreatePrimitive(PrimitiveType t) { return null; }
    }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }
    public class Transform : Component, IEnumerable {
        public Vector3 position, localPosition, eulerAngles, localEulerAngles, localScale, lossyScale, right, up, forward;
        public Quaternion rotation, localRotation;
        public Transform parent, root;
        public int childCount;
        public Matrix4x4 worldToLocalMatrix, localToWorldMatrix;
        public Transform GetChild(int i) { return null; }
        public Transform Find(string n) { return null; }
        public Transform FindChild(string n) { return null; }
        public void Translate(Vector3 v) {} public void Translate(Vector3 v, Space s) {} public void Translate(float x, float y, float z) {} public void Translate(Vector3 v, Transform t) {}
        public void Rotate(Vector3 v) {} public void Rotate(Vector3 v, Space s) {} public void Rotate(float x, float y, float z) {} public void Rotate(Vector3 axis, float angle) {} public void Rotate(Vector3 axis, float angle, Space s) {}
        public void RotateAround(Vector3 p, Vector3 axis, float angle) {} public void RotateAround(Vector3 axis, float angle) {} public void RotateAroundLocal(Vector3 axis, float angle) {}
        public void LookAt(Transform t) {} public void LookAt(Vector3 v) {} public void LookAt(Vector3 v, Vector3 up) {}
        public Vector3 TransformPoint(Vector3 v) { return v; } public Vector3 InverseTransformPoint(Vector3 v) { return v; }
        public Vector3 TransformDirection(Vector3 v) { return v; } public Vector3 InverseTransformDirection(Vector3 v) { return v; }
        public void DetachChildren() {} public bool IsChildOf(Transform t) { return false; } public void SetParent(Transform t) {} public void SetParent(Transform t, bool w) {}
        public int GetSiblingIndex() { return 0; } public void SetSiblingIndex(int i) {} public void SetAsFirstSibling() {} public void SetAsLastSibling() {}
        public IEnumerator GetEnumerator() { return null; }
    }
    public struct Touch { public int fingerId, tapCount; public Vector2 position, deltaPosition, rawPosition; public float deltaTime; public TouchPhase phase; }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public static class Time { public static float time, deltaTime, fixedDeltaTime, timeScale, realtimeSinceStartup, timeSinceLevelLoad, smoothDeltaTime, unscaledDeltaTime, unscaledTime; public static int frameCount; }
    public static class Debug { public static void Log(object o) {} public static void Log(object o, Object c) {} public static void LogError(object o) {} public static void LogError(object o, Object c) {} public static void LogWarning(object o) {} public static void LogWarning(object o, Object c) {} public static void LogException(Exception e) {} public static void DrawLine(Vector3 a, Vector3 b) {} public static void DrawLine(Vector3 a, Vector3 b, Color c) {} public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) {} public static void DrawRay(Vector3 a, Vector3 b) {} public static void DrawRay(Vector3 a, Vector3 b, Color c) {} public static void Break() {} public static bool isDebugBuild; }
    public static class Application {
        public static bool isPlaying, isEditor, isWebPlayer, isLoadingLevel, runInBackground, isMobilePlatform;
        public static string dataPath, persistentDataPath, streamingAssetsPath, temporaryCachePath, absoluteURL, loadedLevelName, unityVersion, bundleIdentifier, productName, companyName, version;
        public static int loadedLevel, targetFrameRate, levelCount;
        public static RuntimePlatform platform; public static SystemLanguage systemLanguage; public static NetworkReachability internetReachability;
        public static void LoadLevel(string n) {} public static void LoadLevel(int n) {} public static void LoadLevelAdditive(string n) {} public static void LoadLevelAdditive(int n) {}
        public static AsyncOperation LoadLevelAsync(string n) { return null; } public static AsyncOperation LoadLevelAsync(int n) { return null; } public static AsyncOperation LoadLevelAdditiveAsync(string n) { return null; } public static AsyncOperation LoadLevelAdditiveAsync(int n) { return null; }
        public static void OpenURL(string u) {} public static void Quit() {} public static void ExternalCall(string f, params object[] a) {} public static void ExternalEval(string s) {} public static void CaptureScreenshot(string f) {}
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static void RegisterLogCallback(LogCallback h) {}
    }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public class AsyncOperation : YieldInstruction { public bool isDone, allowSceneActivation; public float progress; public int priority; }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, XBOX360, PS3, Android, NaCl, LinuxPlayer, FlashPlayer, MetroPlayerX86, MetroPlayerX64, MetroPlayerARM, WP8Player, BB10Player, TizenPlayer }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class Screen { public static int width, height, sleepTimeout; public static float dpi; public static ScreenOrientation orientation; public static bool fullScreen, autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight, showCursor, lockCursor; public static Resolution currentResolution; public static Resolution[] resolutions; public static void SetResolution(int w, int h, bool f) {} }
    public struct Resolution { public int width, height, refreshRate; }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Input {
        public static int touchCount; public static Touch[] touches; public static Vector3 mousePosition, acceleration; public static string inputString; public static bool anyKey, anyKeyDown, multiTouchEnabled, mousePresent; public static DeviceOrientation deviceOrientation;
        public static Touch GetTouch(int i) { return new Touch(); }
        public static bool GetKey(KeyCode k) { return false; } public static bool GetKeyDown(KeyCode k) { return false; } public static bool GetKeyUp(KeyCode k) { return false; }
        public static bool GetKey(string k) { return false; } public static bool GetKeyDown(string k) { return false; } public static bool GetKeyUp(string k) { return false; }
        public static bool GetMouseButton(int b) { return false; } public static bool GetMouseButtonDown(int b) { return false; } public static bool GetMouseButtonUp(int b) { return false; }
        public static float GetAxis(string a) { return 0; } public static bool GetButton(string a) { return false; } public static bool GetButtonDown(string a) { return false; }
    }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Backspace, Delete, Tab, Clear, Return, Pause, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, KeypadEnter, Menu, Mouse0, Mouse1, Mouse2, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt }
    public static class PlayerPrefs { public static void DeleteAll() {} public static void DeleteKey(string k) {} public static bool HasKey(string k) { return false; } public static void Save() {} public static string GetString(string k) { return null; } public static string GetString(string k, string d) { return null; } public static int GetInt(string k) { return 0; } public static int GetInt(string k, int d) { return 0; } public static float GetFloat(string k) { return 0; } public static float GetFloat(string k, float d) { return 0; } public static void SetString(string k, string v) {} public static void SetInt(string k, int v) {} public static void SetFloat(string k, float v) {} }
    public static class Resources { public static Object Load(string p) { return null; } public static Object Load(string p, Type t) { return null; } public static T Load<T>(string p) where T : Object { return null; } public static Object[] LoadAll(string p) { return null; } public static Object[] LoadAll(string p, Type t) { return null; } public static AsyncOperation UnloadUnusedAssets() { return null; } public static void UnloadAsset(Object o) {} public static Object[] FindObjectsOfTypeAll(Type t) { return null; } }
    public static class Handheld { public static bool PlayFullScreenMovie(string p) { return false; } public static bool PlayFullScreenMovie(string p, Color c) { return false; } public static bool PlayFullScreenMovie(string p, Color c, FullScreenMovieControlMode m) { return false; } public static bool PlayFullScreenMovie(string p, Color c, FullScreenMovieControlMode m, FullScreenMovieScalingMode s) { return false; } public static void Vibrate() {} public static void StartActivityIndicator() {} public static void StopActivityIndicator() {} }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
    public static class SystemInfo { public static DeviceType deviceType; public static string deviceUniqueIdentifier, deviceModel, deviceName, operatingSystem, graphicsDeviceName; public static int systemMemorySize, graphicsMemorySize, processorCount; public static bool supportsVibration, supportsAccelerometer; }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class iPhone { public static iPhoneGeneration generation; public static string vendorIdentifier, advertisingIdentifier; public static bool advertisingTrackingEnabled; public static void SetNoBackupFlag(string p) {} }
    public enum iPhoneGeneration { Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen, iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen, iPhone5C, iPhone5S, iPadAir1, iPadMini2Gen, iPhoneUnknown, iPadUnknown, iPodTouchUnknown }
    public class TouchScreenKeyboard { public static TouchScreenKeyboard Open(string t) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s, bool al) { return null; } public static TouchScreenKeyboard Open(string t, TouchScreenKeyboardType k, bool a, bool m, bool s, bool al, string p) { return null; } public string text; public bool active, done, wasCanceled; public static bool hideInput, visible; public static Rect area; }
    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public class TextAsset : Object { public string text; public byte[] bytes; }
    public class AssetBundle : Object { public Object mainAsset; public static AssetBundle CreateFromFile(string p) { return null; } public static AssetBundleCreateRequest CreateFromMemory(byte[] b) { return null; } public Object Load(string n) { return null; } public Object Load(string n, Type t) { return null; } public AssetBundleRequest LoadAsync(string n, Type t) { return null; } public Object[] LoadAll() { return null; } public Object[] LoadAll(Type t) { return null; } public void Unload(bool u) {} public bool Contains(string n) { return false; } }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle; }
    public class AssetBundleRequest : AsyncOperation { public Object asset; }
    public class WWW : IDisposable {
        public WWW(string u) {} public WWW(string u, WWWForm f) {} public WWW(string u, byte[] d) {} public WWW(string u, byte[] d, Hashtable h) {} public WWW(string u, byte[] d, Dictionary<string, string> h) {}
        public string text, error, url; public byte[] bytes; public bool isDone; public float progress, uploadProgress; public Texture2D texture, textureNonReadable; public AudioClip audioClip; public AssetBundle assetBundle; public Dictionary<string, string> responseHeaders; public int bytesDownloaded; public ThreadPriority threadPriority;
        public static string EscapeURL(string s) { return s; } public static string EscapeURL(string s, System.Text.Encoding e) { return s; } public static string UnEscapeURL(string s) { return s; }
        public static WWW LoadFromCacheOrDownload(string u, int v) { return null; } public void LoadImageIntoTexture(Texture2D t) {} public AudioClip GetAudioClip(bool t) { return null; } public AudioClip GetAudioClip(bool t, bool s) { return null; } public void Dispose() {}
    }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public class WWWForm { public WWWForm() {} public void AddField(string n, string v) {} public void AddField(string n, int v) {} public void AddField(string n, string v, System.Text.Encoding e) {} public void AddBinaryData(string n, byte[] d) {} public void AddBinaryData(string n, byte[] d, string f) {} public void AddBinaryData(string n, byte[] d, string f, string m) {} public Hashtable headers; public byte[] data; }
}
