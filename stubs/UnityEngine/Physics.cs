// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: physics and terrain. A ray hits the nearest enabled collider's box on its path (RaycastAll finds none).
// Each frame, after FixedUpdate, a plain step moves the bodies
// (gravity, velocity, frozen axes), stands a body's solid box on a terrain's ground (the edge's height beyond
// it), and tells a trigger box and a box it overlaps (one of them on a body) when they start and stop touching
// (OnTriggerEnter/OnTriggerExit).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
        internal static void Step(float dt) {
            var colliders = new List<Collider>(); var terrains = new List<Terrain>();
            foreach (Object o in EngineLoop.SceneObjects(false)) {
                if (o is Collider c && c.enabled) colliders.Add(c); else if (o is Terrain t && t.terrainData != null) terrains.Add(t);
                if (!(o is Rigidbody b) || b.isKinematic) continue;
                Vector3 v = b.velocity + (b.useGravity ? gravity * dt : Vector3.zero);
                if ((b.constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((b.constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                b.velocity = v;
                if (v != Vector3.zero) b.transform.position += v * dt;
            }
            foreach (Terrain t in terrains) foreach (Collider c in colliders) {
                Rigidbody b = c.attachedRigidbody;
                if (c.isTrigger || b == null || b.isKinematic) continue;
                float below = t.transform.position.y + t.SampleHeight(c.transform.position) - c.bounds.min.y;
                if (below > 0) { b.transform.position += new Vector3(0, below, 0); if (b.velocity.y < 0) b.velocity = new Vector3(b.velocity.x, 0, b.velocity.z); }
            }
            var touching = new HashSet<(Collider, Collider)>();
            // Only pairs that include a trigger count, so solid boxes pass through each other and
            // never get OnCollisionEnter; Unity keeps them apart and sends collision messages.
            for (int i = 0; i < colliders.Count; i++) for (int j = i + 1; j < colliders.Count; j++) {
                Collider a = colliders[i], c = colliders[j];
                if ((a.isTrigger || c.isTrigger) && (a.attachedRigidbody != null || c.attachedRigidbody != null) && a.bounds.Intersects(c.bounds)) touching.Add((a, c));
            }
            // OnTriggerStay is never sent here; Unity sends it each step while the pair touches.
            foreach (var pair in touching) if (!s_touching.Contains(pair)) Tell("OnTriggerEnter", pair);
            foreach (var pair in s_touching) if (!touching.Contains(pair) && pair.Item1 && pair.Item2) Tell("OnTriggerExit", pair);
            s_touching = touching;
        }
        static void Tell(string message, (Collider, Collider) pair) {
            pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
            if (pair.Item2) pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
        }
        internal static void Reset() { s_touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }
        // The nearest enabled collider on a layer of the mask m whose box the ray enters within d (by default all layers
        // but Ignore Raycast, 2).
        public static bool Raycast(Ray r, out RaycastHit h, float d, int m) {
            h = new RaycastHit();
            foreach (Object o in EngineLoop.SceneObjects(false))
                if (o is Collider c && c.enabled && (m & 1 << c.gameObject.layer) != 0 && c.bounds.IntersectRay(r, out float t) && t <= d && (h.collider == null || t < h.distance))
                    h = new RaycastHit { point = r.GetPoint(t), distance = t, collider = c, transform = c.transform, rigidbody = c.attachedRigidbody };
            return h.collider != null;
        }
        const int Default = ~(1 << 2);
        public static bool Raycast(Ray r, out RaycastHit h) { return Raycast(r, out h, Mathf.Infinity, Default); } public static bool Raycast(Ray r, out RaycastHit h, float d) { return Raycast(r, out h, d, Default); } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h) { return Raycast(new Ray(o, d), out h); } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h, float dist) { return Raycast(new Ray(o, d), out h, dist); } public static bool Raycast(Vector3 o, Vector3 d) { return Raycast(new Ray(o, d), out RaycastHit h); } public static bool Raycast(Vector3 o, Vector3 d, float dist) { return Raycast(new Ray(o, d), out RaycastHit h, dist); } public static bool Raycast(Ray r) { return Raycast(r, out RaycastHit h); } public static bool Raycast(Ray r, float d) { return Raycast(r, out RaycastHit h, d); }
        public static RaycastHit[] RaycastAll(Ray r) { return new RaycastHit[0]; } public static RaycastHit[] RaycastAll(Ray r, float d) { return new RaycastHit[0]; }
    }
    public class Collider : Component {
        /// <summary>
        /// Collider.Raycast always misses and leaves h empty here; Unity tests the ray against this
        /// collider.
        /// </summary>
        public bool enabled = true, isTrigger; public bool Raycast(Ray r, out RaycastHit h, float d) { h = new RaycastHit(); return false; } public PhysicMaterial material, sharedMaterial;
        /// <summary>
        /// SphereCollider and MeshCollider keep this zero-size box at their position, so rays and
        /// triggers treat them as points; in Unity their bounds cover the sphere or the mesh.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public class PhysicMaterial : Object {}
    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;
        // The box's corners in the world.
        public override Bounds bounds { get {
            Bounds w = new Bounds(transform.TransformPoint(center - size / 2), Vector3.zero);
            for (int i = 1; i < 8; i++) w.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 4) != 0 ? 1 : -1))));
            return w;
        } }
    }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class MeshCollider : Collider { public Mesh sharedMesh; }
    // Forces change the velocity at once (as over one fixed step); the frame's physics step moves the body.
    public class Rigidbody : Component {
        /// <summary>
        /// The step ignores drag and detectCollisions, and position is a separate field that only
        /// MovePosition sets; in Unity drag slows the body and position follows it.
        /// </summary>
        public Vector3 velocity, angularVelocity, position, centerOfMass; public Quaternion rotation = Quaternion.identity; public float mass = 1, drag, angularDrag = 0.05f; public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true; public RigidbodyConstraints constraints;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode m) { if (isKinematic) return; float dt = Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f; velocity += m == ForceMode.Force ? f * dt / mass : m == ForceMode.Acceleration ? f * dt : m == ForceMode.Impulse ? f / mass : f; }
        /// <summary>
        /// The step never turns a body by angularVelocity, so torque has no visible effect here,
        /// unlike Unity.
        /// </summary>
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); } public void AddTorque(Vector3 f) { if (!isKinematic && !freezeRotation) angularVelocity += f * (Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f) / mass; }
        public void MovePosition(Vector3 p) { position = p; if (transform != null) transform.position = p; } public void MoveRotation(Quaternion q) { rotation = q; if (transform != null) transform.rotation = q; }
        /// <summary>
        /// Sleep only sets a flag here, and the step still moves a sleeping body; Unity holds a
        /// sleeping body still until it wakes.
        /// </summary>
        bool m_sleep; public void Sleep() { m_sleep = true; } public void WakeUp() { m_sleep = false; } public bool IsSleeping() { return m_sleep; }
        public void AddExplosionForce(float f, Vector3 p, float r) { Vector3 d = (transform != null ? transform.position : position) - p; float k = r > 0 ? Mathf.Clamp01(1 - d.magnitude / r) : 1; AddForce(d.normalized * f * k, ForceMode.Force); }
        Vector3 World(Vector3 f) { return transform != null ? transform.TransformDirection(f) : f; }
        public void AddRelativeForce(Vector3 f) { AddForce(World(f)); } public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(World(f), m); } public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); } public void AddRelativeForce(float x, float y, float z, ForceMode m) { AddRelativeForce(new Vector3(x, y, z), m); }
    }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public class Terrain : Behaviour {
        public TerrainData terrainData; public static Terrain activeTerrain;
        /// <summary>
        /// Only a Terrain is added here; Unity's version also adds a TerrainCollider.
        /// </summary>
        public static GameObject CreateTerrainGameObject(TerrainData d) { GameObject g = new GameObject("Terrain"); Terrain t = g.AddComponent<Terrain>(); if (t != null) t.terrainData = d; return g; }
        // The height of the ground under p, in world units above the terrain's position (bilinear between samples).
        public float SampleHeight(Vector3 p) {
            if (terrainData == null) return 0; Vector3 o = transform != null ? transform.position : Vector3.zero, s = terrainData.size; int n = terrainData.heightmapResolution - 1;
            float x = s.x > 0 ? Mathf.Clamp01((p.x - o.x) / s.x) * n : 0, z = s.z > 0 ? Mathf.Clamp01((p.z - o.z) / s.z) * n : 0; int x0 = Mathf.FloorToInt(x), z0 = Mathf.FloorToInt(z), x1 = Math.Min(x0 + 1, n), z1 = Math.Min(z0 + 1, n);
            return Mathf.Lerp(Mathf.Lerp(terrainData.GetHeight(x0, z0), terrainData.GetHeight(x1, z0), x - x0), Mathf.Lerp(terrainData.GetHeight(x0, z1), terrainData.GetHeight(x1, z1), x - x0), z - z0);
        }
    }
    // Heights are kept normalised (0..1) as [y, x], scaled by size.y when read as world heights.
    public class TerrainData : Object {
        float[,] m_h; int m_res = 33;
        float[,] H { get { if (m_h == null || m_h.GetLength(0) != m_res) m_h = new float[m_res, m_res]; return m_h; } }
        public int heightmapResolution { get { return m_res; } set { m_res = Mathf.Max(1, value); } } public int heightmapWidth => m_res; public int heightmapHeight => m_res;
        public int alphamapResolution = 512, baseMapResolution = 1024; public Vector3 size = new Vector3(1000, 600, 1000);
        public float[,] GetHeights(int x, int y, int w, int h) { float[,] r = new float[h, w]; for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j, i] = H[y + j, x + i]; return r; }
        public void SetHeights(int x, int y, float[,] h) { for (int j = 0; j < h.GetLength(0); j++) for (int i = 0; i < h.GetLength(1); i++) H[y + j, x + i] = Mathf.Clamp01(h[j, i]); }
        public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
        /// <summary>
        /// SetDetailResolution does nothing here; Unity resizes the terrain's detail map.
        /// </summary>
        public float GetHeight(int x, int y) { return H[Mathf.Clamp(y, 0, m_res - 1), Mathf.Clamp(x, 0, m_res - 1)] * size.y; } public void SetDetailResolution(int a, int b) {}
    }
    public class SplatPrototype { public Texture2D texture; public Vector2 tileSize = new Vector2(15, 15), tileOffset; }
}
