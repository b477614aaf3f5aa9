// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: GameObject: components, activation, tags, messages by name, finds in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public sealed class GameObject : Object {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_keepOnLoad, m_isAsset;
        internal string m_tag = "Untagged";
        readonly Transform m_transform;
        /// <summary>
        /// These fields accept any value here, while Unity allows only layers 0 to 31 and reports
        /// an error for any other.
        /// </summary>
        public int layer; public bool isStatic;

        public GameObject() : this("New Game Object") {}
        public GameObject(string n) {
            m_name = n;
            m_transform = new Transform { m_gameObject = this };
            m_components.Add(m_transform);
            EngineLoop.s_objects.Add(this);
        }
        public GameObject(string n, params Type[] c) : this(n) { foreach (Type t in c) AddComponent(t); }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This setter stores any string, while Unity throws when the tag is not defined in the tag
        /// manager.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return !m_isAsset && m_activeSelf && (m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool CompareTag(string t) { return m_tag == t; }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        // AddComponent adds what [RequireComponent] asks first, then runs Awake and OnEnable when the object is active.
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string t) {
            Type type = FindType(t);
            if (type == null) { Debug.LogError("AddComponent: no component class named '" + t + "'"); return null; }
            return AddComponent(type);
        }
        public Component AddComponent(Type t) {
            if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform)) { Debug.LogError("AddComponent: can't add a " + t); return null; }
            for (Type b = t; b != null; b = b.BaseType)
                foreach (CustomAttributeData a in b.GetCustomAttributesData())
                    if (a.AttributeType.Name == "RequireComponent")
                        foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                            if (arg.Value is Type req && GetComponent(req) is null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(t, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }
        internal static Type FindType(string name) {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { foreach (Component c in m_components) if (t.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string t) { foreach (Component c in m_components) if (c.GetType().Name == t || c.GetType().FullName == t) return c; return null; }
        public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
        public Component[] GetComponents(Type t) { return m_components.FindAll(c => t.IsInstanceOfType(c)).ToArray(); }
        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type t) { Component[] a = GetComponentsInChildren(t, false); return a.Length > 0 ? a[0] : null; }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool inactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), inactive), c => (T)c); }
        public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
        public Component[] GetComponentsInChildren(Type t, bool inactive) { var r = new List<Component>(); Collect(t, inactive, r); return r.ToArray(); }
        void Collect(Type t, bool inactive, List<Component> r) {
            if (!inactive && !activeInHierarchy) return;
            foreach (Component c in m_components) if (t.IsInstanceOfType(c)) r.Add(c);
            foreach (Transform child in m_transform.m_children) child.gameObject.Collect(t, inactive, r);
        }
        internal Component GetComponentInParent(Type t) {
            for (Transform p = m_transform; p is not null; p = p.m_parent)
                if (p.gameObject.activeInHierarchy && p.gameObject.GetComponent(t) is Component c) return c;
            return null;
        }

        // Activation: components of objects that become active get Awake (once) and OnEnable; OnDisable when they stop.
        public void SetActive(bool b) { ChangeActivation(() => m_activeSelf = b); }
        public void SetActiveRecursively(bool b) { ChangeActivation(() => SetAll(this, b)); }
        static void SetAll(GameObject go, bool b) { go.m_activeSelf = b; foreach (Transform c in go.m_transform.m_children) SetAll(c.gameObject, b); }
        internal void ChangeActivation(Action change) {
            var before = new HashSet<GameObject>();
            Walk(this, g => { if (g.activeInHierarchy) before.Add(g); });
            change();
            Walk(this, g => { if (!g.activeInHierarchy && before.Contains(g)) foreach (Component c in g.m_components.ToArray()) c.Deactivate(true); });
            ActivateTree(before);
        }
        internal void ActivateTree(HashSet<GameObject> skip) {
            Walk(this, g => { if (g.activeInHierarchy && !skip.Contains(g)) foreach (Component c in g.m_components.ToArray()) if (g.activeInHierarchy) c.Activate(); });
        }
        internal static void Walk(GameObject g, Action<GameObject> a) { a(g); foreach (Transform c in g.m_transform.m_children.ToArray()) Walk(c.gameObject, a); }

        internal void DestroyTree() {
            if (m_destroyed) return;
            bool wasActive = activeInHierarchy;
            Walk(this, g => { foreach (Component c in g.m_components.ToArray()) if (wasActive) c.Deactivate(true); });
            Walk(this, g => { foreach (Component c in g.m_components.ToArray()) if (c.m_awoken && c is not Transform) Messages.Call(c, "OnDestroy"); });
            m_transform.m_parent?.m_children.Remove(m_transform);
            m_transform.m_parent = null;
            Walk(this, g => { g.m_destroyed = true; foreach (Component c in g.m_components) c.m_destroyed = true; EngineLoop.s_objects.Remove(g); });
        }

        // Messages by name reach every MonoBehaviour of the object, public method or not.
        /// <summary>What the receiver of the last message returned: the engine drops it, the start prints it.</summary>
        public static object lastMessageResult;
        public void SendMessage(string m) { SendMessage(m, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, object v) { SendMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
        public void SendMessage(string m, object v, SendMessageOptions o) { Messages.Send(new[] { this }, m, v, o); }
        public void SendMessageUpwards(string m) { SendMessageUpwards(m, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string m, object v) { SendMessageUpwards(m, v, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string m, object v, SendMessageOptions o) {
            var l = new List<GameObject>();
            for (Transform p = m_transform; p is not null; p = p.m_parent) l.Add(p.gameObject);
            Messages.Send(l, m, v, o);
        }
        public void BroadcastMessage(string m) { BroadcastMessage(m, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, object v) { BroadcastMessage(m, v, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string m, SendMessageOptions o) { BroadcastMessage(m, null, o); }
        public void BroadcastMessage(string m, object v, SendMessageOptions o) {
            var l = new List<GameObject>();
            Walk(this, l.Add);
            Messages.Send(l, m, v, o);
        }

        public static GameObject Find(string n) {
            string[] parts = n.TrimStart('/').Split('/');
            foreach (GameObject g in EngineLoop.s_objects.ToArray()) {
                if (g.m_transform.m_parent is not null || g.m_name != parts[0] || !g.activeInHierarchy) continue;
                Transform t = parts.Length > 1 ? g.m_transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : g.m_transform;
                if (t is not null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (parts.Length == 1 && !n.StartsWith("/"))
                foreach (GameObject g in EngineLoop.s_objects) if (g.m_name == n && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindWithTag(string n) { return FindGameObjectWithTag(n); }
        public static GameObject FindGameObjectWithTag(string n) { GameObject[] a = FindGameObjectsWithTag(n); return a.Length > 0 ? a[0] : null; }
        /// <summary>
        /// A tag that no object carries, defined or not, gives an empty array in this stub, unlike
        /// Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string n) { return EngineLoop.s_objects.FindAll(g => g.m_tag == n && g.activeInHierarchy).ToArray(); }
        public static GameObject CreatePrimitive(PrimitiveType t) {
            var go = new GameObject(t.ToString(), typeof(MeshFilter), typeof(MeshRenderer));
            // Capsule and Cylinder get a MeshCollider here, while Unity gives both a
            // CapsuleCollider. This stub also assigns no mesh or material to the new filter and
            // renderer.
            go.AddComponent(t == PrimitiveType.Cube ? typeof(BoxCollider) : t == PrimitiveType.Sphere ? typeof(SphereCollider) : typeof(MeshCollider));
            return go;
        }
    }
}
