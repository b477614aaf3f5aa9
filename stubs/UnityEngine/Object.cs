// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: the base of every engine object: names, ids, destroyed-equals-null, Destroy, Instantiate, finds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace UnityEngine
{
    public class Object {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        internal string m_name;
        internal bool m_destroyed;
        public HideFlags hideFlags;

        // A component shares its GameObject's name, as in the engine.
        public string name {
            get { return this is Component c && c.m_gameObject is not null ? c.m_gameObject.m_name : m_name; }
            set { if (this is Component c && c.m_gameObject is not null) c.m_gameObject.m_name = value; else m_name = value; }
        }
        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object o) { return (o is null || o is Object) && this == (Object)o; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return o is null || o.m_destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destroy waits for the end of the frame (or the delay), DestroyImmediate acts at once.
        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t) { if (!IsNull(o)) EngineLoop.s_destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        public static void DestroyImmediate(Object o) { DestroyImmediate(o, false); }
        /// <summary>
        /// allowAssets is ignored here, so an asset is destroyed like any other object; Unity
        /// refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object o, bool allowAssets) {
            if (IsNull(o)) return;
            if (o is GameObject go) go.DestroyTree();
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the GameObject instead.");
            else if (o is Component c) c.DestroyComponent();
            else o.m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) {
            GameObject go = o is Component c ? c.gameObject : o as GameObject;
            if (go is not null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static Object Instantiate(Object o) { return Clone(o, null); }
        public static Object Instantiate(Object o, Vector3 p, Quaternion q) { return Clone(o, t => { t.position = p; t.rotation = q; }); }
        public static T Instantiate<T>(T o) where T : Object { return (T)Clone(o, null); }

        // Copies a whole hierarchy: GameObjects, components and their serialized fields; references to objects
        // inside the copied hierarchy point at the copies. Awake/OnEnable run once everything is copied.
        static Object Clone(Object o, Action<Transform> place) {
            if (IsNull(o)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = o is Component oc ? oc.gameObject : o as GameObject;
            if (src is null) {
                // Every field is copied as it stands, so a list or array field of the copy is the
                // original's own list or array; in Unity the copy gets lists and arrays of its
                // own.
                Object copy = (Object)CloneFields(o, new Dictionary<Object, Object>(), 0, true);
                copy.m_name = o.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(src, null, map, pairs);
            root.m_name = src.m_name + "(Clone)";
            Transform rt = root.transform;
            rt.localPosition = src.transform.position; rt.localRotation = src.transform.rotation; rt.localScale = src.transform.localScale;
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
            place?.Invoke(rt);
            root.ActivateTree(new HashSet<GameObject>());
            return map[o];
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
            var go = new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf; go.m_tag = src.m_tag; go.layer = src.layer; go.isStatic = src.isStatic; go.hideFlags = src.hideFlags;
            map[src] = go; map[src.transform] = go.transform;
            if (parent is not null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); }
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.m_components.ToArray()) {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                go.m_components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_children.ToArray()) CopyObjects(child.gameObject, t, map, pairs);
            return go;
        }

        // The fields the engine serializes: public or [SerializeField], not static/readonly/[NonSerialized].
        static IEnumerable<FieldInfo> SerializedFields(Type t) {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || HasAttribute(f, "SerializeField")) && !HasAttribute(f, "NonSerialized") && Serializable(f.FieldType))
                        yield return f;
        }
        static bool HasAttribute(MemberInfo m, string name) {
            foreach (CustomAttributeData a in m.GetCustomAttributesData()) if (a.AttributeType.Name == name || a.AttributeType.Name == name + "Attribute") return true;
            return false;
        }
        static bool Serializable(Type t) {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth) {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
            if (v is null || v is string || v.GetType().IsValueType) return v;
            if (v is Object uo) return map.TryGetValue(uo, out Object m) ? m : uo;
            if (depth > 7) return null;
            if (v is Array a) {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l) {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            return CloneFields(v, map, depth + 1, false);
        }
        static object CloneFields(object v, Dictionary<Object, Object> map, int depth, bool all) {
            Type t = v.GetType();
            object r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            if (all) {
                for (Type b = t; b != typeof(Object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) f.SetValue(r, f.GetValue(v));
            } else CopyFields(v, r, map, depth);
            return r;
        }

        // Finds look at the scene's active objects, as the engine does.
        public static Object FindObjectOfType(Type t) { Object[] a = FindObjectsOfType(t); return a.Length > 0 ? a[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type t) { return Array.FindAll(EngineLoop.SceneObjects(false), x => t.IsInstanceOfType(x)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), x => (T)x); }
    }
    /// <summary>
    /// The members count from 0 to 5 and the enum has no Flags attribute, unlike Unity, where they
    /// are bits (1, 2, 4, 8, and 13 for HideAndDontSave) that are meant to be combined.
    /// </summary>
    public enum HideFlags { None, HideInHierarchy, HideInInspector, DontSave, NotEditable, HideAndDontSave }
    public class ScriptableObject : Object {
        public static ScriptableObject CreateInstance(Type t) {
            var o = (ScriptableObject)Activator.CreateInstance(t, true);
            Messages.Call(o, "Awake"); Messages.Call(o, "OnEnable");
            return o;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
