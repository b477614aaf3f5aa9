// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: Transform: the hierarchy (parent, children, Find) and positions local and in the world.
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale and works out world values by
    /// walking up the parent chain on every read, so a world setter converts through the parent
    /// back into local values. Reparenting goes through the GameObject's activation change. When
    /// the world pose should stay, the saved position, rotation and scale are set again afterwards.
    /// </summary>
    public enum Space { World, Self }
    public class Transform : Component, IEnumerable {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        internal Transform() {}

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public void SetParent(Transform t) { SetParent(t, true); }
        public void SetParent(Transform t, bool worldPositionStays) {
            if (ReferenceEquals(t, m_parent)) return;
            Vector3 p = position, s = lossyScale; Quaternion q = rotation;
            gameObject.ChangeActivation(() => {
                m_parent?.m_children.Remove(this);
                m_parent = t;
                t?.m_children.Add(this);
            });
            if (!worldPositionStays) return;
            position = p; rotation = q;
            Vector3 ps = t is null ? Vector3.one : t.lossyScale;
            localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public Transform root { get { return m_parent is null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int i) { return m_children[i]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
        public Transform FindChild(string n) { return Find(n); }
        // A path of child names separated by '/'; inactive children are found too.
        public Transform Find(string n) {
            Transform t = this;
            foreach (string part in n.Split('/')) {
                Transform next = null;
                foreach (Transform c in t.m_children) if (c.gameObject.m_name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }
        public void DetachChildren() { foreach (Transform c in m_children.ToArray()) c.parent = null; }
        public bool IsChildOf(Transform t) { for (Transform p = this; p is not null; p = p.m_parent) if (ReferenceEquals(p, t)) return true; return false; }
        public int GetSiblingIndex() { return m_parent is null ? 0 : m_parent.m_children.IndexOf(this); }
        /// <summary>
        /// On a transform with no parent, GetSiblingIndex gives 0 and SetSiblingIndex does nothing
        /// in this stub, unlike Unity, which orders root objects among the scene's roots.
        /// </summary>
        public void SetSiblingIndex(int i) { if (m_parent is null) return; m_parent.m_children.Remove(this); m_parent.m_children.Insert(System.Math.Clamp(i, 0, m_parent.m_children.Count), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 position {
            get { return m_parent is null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return m_parent is null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Matrix4x4 localToWorldMatrix { get { Matrix4x4 m = Matrix4x4.TRS(localPosition, localRotation, localScale); return m_parent is null ? m : m_parent.localToWorldMatrix * m; } }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }
        public Vector3 InverseTransformPoint(Vector3 v) {
            Vector3 d = Quaternion.Inverse(rotation) * (v - position), s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
        public Vector3 InverseTransformDirection(Vector3 v) { return Quaternion.Inverse(rotation) * v; }

        public void Translate(Vector3 v) { Translate(v, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 v, Space s) { position = position + (s == Space.Self ? TransformDirection(v) : v); }
        public void Translate(Vector3 v, Transform t) { position = position + (t is null ? v : t.TransformDirection(v)); }
        public void Rotate(Vector3 v) { Rotate(v, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 v, Space s) { Turn(Quaternion.Euler(v), s); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space s) { Turn(Quaternion.AngleAxis(angle, axis), s); }
        void Turn(Quaternion q, Space s) { if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation; }
        public void RotateAround(Vector3 p, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = p + q * (position - p);
            rotation = q * rotation;
        }
        public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle, Space.World); }
        public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void LookAt(Transform t) { LookAt(t.position, Vector3.up); }
        public void LookAt(Vector3 v) { LookAt(v, Vector3.up); }
        public void LookAt(Vector3 v, Vector3 up) { rotation = Quaternion.LookRotation(v - position, up); }
    }
}
