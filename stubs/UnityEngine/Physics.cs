// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: physics and terrain. There is no physics simulation: rays hit nothing; colliders, bodies and
// terrain keep what is set on them.
using System;
namespace UnityEngine
{
    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool Raycast(Ray r, out RaycastHit h) { h = new RaycastHit(); return false; } public static bool Raycast(Ray r, out RaycastHit h, float d) { h = new RaycastHit(); return false; } public static bool Raycast(Ray r, out RaycastHit h, float d, int m) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h, float dist) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d) { return false; } public static bool Raycast(Vector3 o, Vector3 d, float dist) { return false; } public static bool Raycast(Ray r) { return false; } public static bool Raycast(Ray r, float d) { return false; }
        public static RaycastHit[] RaycastAll(Ray r) { return new RaycastHit[0]; } public static RaycastHit[] RaycastAll(Ray r, float d) { return new RaycastHit[0]; }
    }
    public class Collider : Component { public bool enabled = true, isTrigger; public Bounds bounds; public bool Raycast(Ray r, out RaycastHit h, float d) { h = new RaycastHit(); return false; } public Rigidbody attachedRigidbody; public PhysicMaterial material, sharedMaterial; }
    public class PhysicMaterial : Object {}
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class MeshCollider : Collider { public Mesh sharedMesh; }
    // Forces change the velocity at once (as over one fixed step); nothing moves the body.
    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity, position, centerOfMass; public Quaternion rotation = Quaternion.identity; public float mass = 1, drag, angularDrag = 0.05f; public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true; public RigidbodyConstraints constraints;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode m) { if (isKinematic) return; float dt = Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f; velocity += m == ForceMode.Force ? f * dt / mass : m == ForceMode.Acceleration ? f * dt : m == ForceMode.Impulse ? f / mass : f; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); } public void AddTorque(Vector3 f) { if (!isKinematic && !freezeRotation) angularVelocity += f * (Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f) / mass; }
        public void MovePosition(Vector3 p) { position = p; if (transform != null) transform.position = p; } public void MoveRotation(Quaternion q) { rotation = q; if (transform != null) transform.rotation = q; }
        bool m_sleep; public void Sleep() { m_sleep = true; } public void WakeUp() { m_sleep = false; } public bool IsSleeping() { return m_sleep; }
        public void AddExplosionForce(float f, Vector3 p, float r) { Vector3 d = (transform != null ? transform.position : position) - p; float k = r > 0 ? Mathf.Clamp01(1 - d.magnitude / r) : 1; AddForce(d.normalized * f * k, ForceMode.Force); }
        Vector3 World(Vector3 f) { return transform != null ? transform.TransformDirection(f) : f; }
        public void AddRelativeForce(Vector3 f) { AddForce(World(f)); } public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(World(f), m); } public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); } public void AddRelativeForce(float x, float y, float z, ForceMode m) { AddRelativeForce(new Vector3(x, y, z), m); }
    }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public class Terrain : Behaviour {
        public TerrainData terrainData; public static Terrain activeTerrain;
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
        public float GetHeight(int x, int y) { return H[Mathf.Clamp(y, 0, m_res - 1), Mathf.Clamp(x, 0, m_res - 1)] * size.y; } public void SetDetailResolution(int a, int b) {}
    }
    public class SplatPrototype { public Texture2D texture; public Vector2 tileSize = new Vector2(15, 15), tileOffset; }
}
