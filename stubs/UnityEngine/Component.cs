// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Component and Behaviour (life-cycle state), and the dispatch of messages by method name.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class Component : Object {
        internal GameObject m_gameObject;
        internal bool m_awoken, m_onEnabled, m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject?.transform; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return m_gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return m_gameObject.GetComponent(t); }
        public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type t) { return m_gameObject.GetComponentInChildren(t); }
        public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(inactive); }
        public Component[] GetComponentsInChildren(Type t) { return m_gameObject.GetComponentsInChildren(t); }
        public Component[] GetComponentsInChildren(Type t, bool inactive) { return m_gameObject.GetComponentsInChildren(t, inactive); }
        public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type t) { return m_gameObject.GetComponents(t); }
        public T GetComponentInParent<T>() where T : Component { return (T)m_gameObject.GetComponentInParent(typeof(T)); }
        public void SendMessage(string m) { m_gameObject.SendMessage(m); }
        public void SendMessage(string m, object v) { m_gameObject.SendMessage(m, v); }
        public void SendMessage(string m, object v, SendMessageOptions o) { m_gameObject.SendMessage(m, v, o); }
        public void SendMessage(string m, SendMessageOptions o) { m_gameObject.SendMessage(m, o); }
        public void SendMessageUpwards(string m) { m_gameObject.SendMessageUpwards(m); }
        public void SendMessageUpwards(string m, object v) { m_gameObject.SendMessageUpwards(m, v); }
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) { m_gameObject.SendMessageUpwards(m, v, o); }
        public void SendMessageUpwards(string m, SendMessageOptions o) { m_gameObject.SendMessageUpwards(m, null, o); }
        public void BroadcastMessage(string m) { m_gameObject.BroadcastMessage(m); }
        public void BroadcastMessage(string m, object v) { m_gameObject.BroadcastMessage(m, v); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) { m_gameObject.BroadcastMessage(m, v, o); }
        public void BroadcastMessage(string m, SendMessageOptions o) { m_gameObject.BroadcastMessage(m, o); }
        public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

        internal bool isEnabled { get { return this is not Behaviour b || b.m_enabled; } }
        // Awake once, then OnEnable, when the component is on an active object.
        internal void Activate() {
            if (m_destroyed) return;
            if (!m_awoken) { m_awoken = true; Messages.Call(this, "Awake"); }
            if (isEnabled && !m_onEnabled && !m_destroyed && m_gameObject.activeInHierarchy) { m_onEnabled = true; Messages.Call(this, "OnEnable"); }
        }
        internal void Deactivate(bool objectOff) {
            if (objectOff && this is MonoBehaviour mb) mb.StopAllCoroutines();
            if (m_onEnabled) { m_onEnabled = false; Messages.Call(this, "OnDisable"); }
        }
        internal void DestroyComponent() {
            Deactivate(false);
            if (m_awoken) Messages.Call(this, "OnDestroy");
            m_gameObject?.m_components.Remove(this);
            m_destroyed = true;
        }
    }
    public class Behaviour : Component {
        internal bool m_enabled = true;
        public bool enabled {
            get { return m_enabled; }
            set {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!m_awoken || m_gameObject is null || !m_gameObject.activeInHierarchy) return;
                if (value) Activate(); else Deactivate(false);
            }
        }
    }

    // Finds message methods by name on the object's class and its bases, public or not, and calls them (messages
    // by name reach active objects only);
    // an exception thrown inside is logged and the caller goes on, as in the engine.
    static class Messages {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Find(Type t, string name, int args) {
            var key = (t, name, args);
            if (s_cache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour) && b != typeof(object); b = b.BaseType)
                foreach (MethodInfo mi in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return s_cache[key] = m;
        }
        internal static bool Call(object target, string name) { return Invoke(target, Find(target.GetType(), name, 0), null, out _); }
        internal static bool Invoke(object target, MethodInfo m, object[] args, out object result) {
            result = null;
            if (m == null) return false;
            try { result = m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogError("Failed to call function " + m.Name + " of class " + target.GetType().Name + ": " + e.Message); }
            return true;
        }
        // With a value, a one-parameter method is called with it, else a parameterless one.
        internal static bool CallWith(object target, string name, object v, out object result) {
            MethodInfo m1 = Find(target.GetType(), name, 1);
            if (m1 != null && (v == null ? !m1.GetParameters()[0].ParameterType.IsValueType : m1.GetParameters()[0].ParameterType.IsInstanceOfType(v)))
                return Invoke(target, m1, new[] { v }, out result);
            MethodInfo m0 = Find(target.GetType(), name, 0);
            if (m0 == null && m1 != null && v == null) return Invoke(target, m1, new object[] { null }, out result);
            return Invoke(target, m0, null, out result);
        }
        internal static void Send(IEnumerable<GameObject> objects, string name, object v, SendMessageOptions o) {
            bool received = false;
            object first = null;
            foreach (GameObject g in objects)
                if (g.activeInHierarchy) foreach (Component c in g.m_components.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed && CallWith(c, name, v, out object r)) { received = true; first ??= r; }
            // The engine's SendMessage hands back nothing; here the first non-null return value of
            // a receiver is also kept in GameObject.lastMessageResult.
            GameObject.lastMessageResult = first;
            if (!received && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
