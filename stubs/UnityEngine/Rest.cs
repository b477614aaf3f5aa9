// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: maths, GUI, rendering, audio, physics, animation, Social (GameCenter), attributes, editor types.
using System;
using System.Collections;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct Matrix4x4 { public static Matrix4x4 identity; public Vector3 MultiplyPoint(Vector3 v) { return v; } public Vector3 MultiplyPoint3x4(Vector3 v) { return v; } public Vector3 MultiplyVector(Vector3 v) { return v; } public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) { return identity; } public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) { return a; } public Matrix4x4 inverse { get { return this; } } public float this[int r, int c] { get { return 0; } set {} } }
    public struct Vector2 {
        public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero, one, up, right; public float magnitude { get { return 0; } } public float sqrMagnitude { get { return 0; } } public Vector2 normalized { get { return this; } }
        public float this[int i] { get { return 0; } set {} }
        public static float Distance(Vector2 a, Vector2 b) { return 0; } public static float Dot(Vector2 a, Vector2 b) { return 0; } public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a; } public static float Angle(Vector2 a, Vector2 b) { return 0; } public static Vector2 Scale(Vector2 a, Vector2 b) { return a; }
        public void Normalize() {} public void Set(float x, float y) {}
        public static Vector2 operator +(Vector2 a, Vector2 b) { return a; } public static Vector2 operator -(Vector2 a, Vector2 b) { return a; } public static Vector2 operator -(Vector2 a) { return a; }
        public static Vector2 operator *(Vector2 a, float d) { return a; } public static Vector2 operator *(float d, Vector2 a) { return a; } public static Vector2 operator /(Vector2 a, float d) { return a; }
        public static bool operator ==(Vector2 a, Vector2 b) { return true; } public static bool operator !=(Vector2 a, Vector2 b) { return true; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(); } public static implicit operator Vector3(Vector2 v) { return new Vector3(); }
        public override bool Equals(object o) { return false; } public override int GetHashCode() { return 0; }
    }
    public struct Vector3 {
        public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0; }
        public static Vector3 zero, one, up, down, left, right, forward, back; public float magnitude { get { return 0; } } public float sqrMagnitude { get { return 0; } } public Vector3 normalized { get { return this; } }
        public float this[int i] { get { return 0; } set {} }
        public static float Distance(Vector3 a, Vector3 b) { return 0; } public static float Dot(Vector3 a, Vector3 b) { return 0; } public static Vector3 Cross(Vector3 a, Vector3 b) { return a; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a; } public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { return a; } public static Vector3 MoveTowards(Vector3 a, Vector3 b, float t) { return a; }
        public static Vector3 Normalize(Vector3 v) { return v; } public static Vector3 Scale(Vector3 a, Vector3 b) { return a; } public static float Angle(Vector3 a, Vector3 b) { return 0; } public static Vector3 Max(Vector3 a, Vector3 b) { return a; } public static Vector3 Min(Vector3 a, Vector3 b) { return a; } public static Vector3 Project(Vector3 a, Vector3 b) { return a; } public static Vector3 ClampMagnitude(Vector3 a, float m) { return a; }
        public void Normalize() {} public void Set(float x, float y, float z) {} public void Scale(Vector3 s) {}
        public static Vector3 operator +(Vector3 a, Vector3 b) { return a; } public static Vector3 operator -(Vector3 a, Vector3 b) { return a; } public static Vector3 operator -(Vector3 a) { return a; }
        public static Vector3 operator *(Vector3 a, float d) { return a; } public static Vector3 operator *(float d, Vector3 a) { return a; } public static Vector3 operator /(Vector3 a, float d) { return a; }
        public static bool operator ==(Vector3 a, Vector3 b) { return true; } public static bool operator !=(Vector3 a, Vector3 b) { return true; }
        public override bool Equals(object o) { return false; } public override int GetHashCode() { return 0; }
    }
    public struct Vector4 { public float x, y, z, w; public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } public static Vector4 zero, one; public static implicit operator Vector4(Vector3 v) { return new Vector4(); } public static implicit operator Vector3(Vector4 v) { return new Vector3(); } public static implicit operator Vector4(Vector2 v) { return new Vector4(); } }
    public struct Quaternion {
        public float x, y, z, w; public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity; public Vector3 eulerAngles { get { return new Vector3(); } set {} }
        public static Quaternion Euler(float x, float y, float z) { return identity; } public static Quaternion Euler(Vector3 v) { return identity; } public static Quaternion AngleAxis(float a, Vector3 axis) { return identity; }
        public static Quaternion LookRotation(Vector3 f) { return identity; } public static Quaternion LookRotation(Vector3 f, Vector3 u) { return identity; } public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return a; } public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return a; } public static Quaternion Inverse(Quaternion a) { return a; } public static Quaternion FromToRotation(Vector3 a, Vector3 b) { return identity; }
        public static Quaternion operator *(Quaternion a, Quaternion b) { return a; } public static Vector3 operator *(Quaternion a, Vector3 b) { return b; }
    }
    public struct Color {
        public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1; }
        public static Color white, black, red, green, blue, yellow, cyan, magenta, gray, grey, clear;
        public float grayscale { get { return 0; } } public Color gamma { get { return this; } } public Color linear { get { return this; } }
        public float this[int i] { get { return 0; } set {} }
        public static Color Lerp(Color a, Color b, float t) { return a; }
        public static Color operator +(Color a, Color b) { return a; } public static Color operator -(Color a, Color b) { return a; } public static Color operator *(Color a, Color b) { return a; } public static Color operator *(Color a, float b) { return a; } public static Color operator *(float b, Color a) { return a; } public static Color operator /(Color a, float b) { return a; }
        public static bool operator ==(Color a, Color b) { return true; } public static bool operator !=(Color a, Color b) { return true; }
        public static implicit operator Vector4(Color c) { return new Vector4(); } public static implicit operator Color(Vector4 c) { return new Color(); }
        public override bool Equals(object o) { return false; } public override int GetHashCode() { return 0; }
    }
    public struct Color32 { public byte r, g, b, a; public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; } public static implicit operator Color(Color32 c) { return new Color(); } public static implicit operator Color32(Color c) { return new Color32(); } public static Color32 Lerp(Color32 a, Color32 b, float t) { return a; } }
    public struct Rect {
        public float x, y, width, height, xMin, xMax, yMin, yMax, left, right, top, bottom; public Vector2 center, position, size, min, max;
        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; xMin = xMax = yMin = yMax = left = right = top = bottom = 0; center = position = size = min = max = new Vector2(); }
        public Rect(Rect r) : this(r.x, r.y, r.width, r.height) {}
        public Rect(Vector2 p, Vector2 s) : this(p.x, p.y, s.x, s.y) {}
        public bool Contains(Vector2 p) { return false; } public bool Contains(Vector3 p) { return false; } public bool Overlaps(Rect r) { return false; }
        public static Rect MinMaxRect(float a, float b, float c, float d) { return new Rect(); }
        public void Set(float x, float y, float w, float h) {}
        public static bool operator ==(Rect a, Rect b) { return true; } public static bool operator !=(Rect a, Rect b) { return true; }
        public override bool Equals(object o) { return false; } public override int GetHashCode() { return 0; }
    }
    public class RectOffset { public RectOffset() {} public RectOffset(int l, int r, int t, int b) {} public int left, right, top, bottom, horizontal, vertical; public Rect Add(Rect r) { return r; } public Rect Remove(Rect r) { return r; } }
    public struct Bounds { public Bounds(Vector3 c, Vector3 s) { center = c; size = s; extents = min = max = c; } public Vector3 center, size, extents, min, max; public void Encapsulate(Vector3 p) {} public void Encapsulate(Bounds b) {} public bool Contains(Vector3 p) { return false; } public bool Intersects(Bounds b) { return false; } public void Expand(float f) {} public void Expand(Vector3 f) {} public void SetMinMax(Vector3 a, Vector3 b) {} public bool IntersectRay(Ray r) { return false; } }
    public struct Ray { public Ray(Vector3 o, Vector3 d) { origin = o; direction = d; } public Vector3 origin, direction; public Vector3 GetPoint(float d) { return origin; } }
    public struct RaycastHit { public Vector3 point, normal; public float distance; public Collider collider; public Transform transform; public Rigidbody rigidbody; public Vector2 textureCoord; public int triangleIndex; }
    public struct Plane { public Plane(Vector3 n, Vector3 p) { normal = n; distance = 0; } public Vector3 normal; public float distance; public bool Raycast(Ray r, out float d) { d = 0; return false; } }
    public static class Mathf {
        public const float PI = 3.14159f, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity, Deg2Rad = 0.0174f, Rad2Deg = 57.29f, Epsilon = 1e-45f;
        public static float Abs(float f) { return f; } public static int Abs(int f) { return f; }
        public static float Clamp(float v, float a, float b) { return v; } public static int Clamp(int v, int a, int b) { return v; } public static float Clamp01(float v) { return v; }
        public static float Max(float a, float b) { return a; } public static float Max(params float[] v) { return 0; } public static int Max(int a, int b) { return a; } public static int Max(params int[] v) { return 0; }
        public static float Min(float a, float b) { return a; } public static float Min(params float[] v) { return 0; } public static int Min(int a, int b) { return a; } public static int Min(params int[] v) { return 0; }
        public static float Lerp(float a, float b, float t) { return a; } public static float LerpAngle(float a, float b, float t) { return a; } public static float InverseLerp(float a, float b, float v) { return a; } public static float SmoothStep(float a, float b, float t) { return a; } public static float MoveTowards(float a, float b, float d) { return a; }
        public static float Sin(float f) { return f; } public static float Cos(float f) { return f; } public static float Tan(float f) { return f; } public static float Asin(float f) { return f; } public static float Acos(float f) { return f; } public static float Atan(float f) { return f; } public static float Atan2(float y, float x) { return y; }
        public static float Sqrt(float f) { return f; } public static float Pow(float f, float p) { return f; } public static float Exp(float f) { return f; } public static float Log(float f) { return f; } public static float Log(float f, float b) { return f; } public static float Log10(float f) { return f; }
        public static float Floor(float f) { return f; } public static float Ceil(float f) { return f; } public static float Round(float f) { return f; } public static int FloorToInt(float f) { return 0; } public static int CeilToInt(float f) { return 0; } public static int RoundToInt(float f) { return 0; }
        public static float Sign(float f) { return f; } public static bool Approximately(float a, float b) { return false; } public static float Repeat(float t, float l) { return t; } public static float PingPong(float t, float l) { return t; }
        public static bool IsPowerOfTwo(int v) { return false; } public static int NextPowerOfTwo(int v) { return v; } public static int ClosestPowerOfTwo(int v) { return v; }
    }
    public static class Random { public static float value; public static float Range(float a, float b) { return a; } public static int Range(int a, int b) { return a; } public static int seed; public static Vector3 insideUnitSphere, onUnitSphere; public static Vector2 insideUnitCircle; public static Quaternion rotation; }
    public static class Gizmos { public static Color color; public static Matrix4x4 matrix; public static void DrawCube(Vector3 c, Vector3 s) {} public static void DrawWireCube(Vector3 c, Vector3 s) {} public static void DrawSphere(Vector3 c, float r) {} public static void DrawWireSphere(Vector3 c, float r) {} public static void DrawLine(Vector3 a, Vector3 b) {} public static void DrawRay(Vector3 a, Vector3 b) {} public static void DrawIcon(Vector3 c, string n) {} }
    public static class Physics { public static Vector3 gravity; public static bool Raycast(Ray r, out RaycastHit h) { h = new RaycastHit(); return false; } public static bool Raycast(Ray r, out RaycastHit h, float d) { h = new RaycastHit(); return false; } public static bool Raycast(Ray r, out RaycastHit h, float d, int m) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d, out RaycastHit h, float dist) { h = new RaycastHit(); return false; } public static bool Raycast(Vector3 o, Vector3 d) { return false; } public static bool Raycast(Vector3 o, Vector3 d, float dist) { return false; } public static bool Raycast(Ray r) { return false; } public static bool Raycast(Ray r, float d) { return false; } public static RaycastHit[] RaycastAll(Ray r) { return null; } public static RaycastHit[] RaycastAll(Ray r, float d) { return null; } }
    public static class GeometryUtility { public static Plane[] CalculateFrustumPlanes(Camera c) { return null; } public static Plane[] CalculateFrustumPlanes(Matrix4x4 m) { return null; } public static bool TestPlanesAABB(Plane[] p, Bounds b) { return false; } }
    public static class Graphics { public static void DrawTexture(Rect r, Texture t) {} public static void DrawTexture(Rect r, Texture t, Material m) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Material m) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Color c) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Color c, Material m) {} public static void DrawTexture(Rect r, Texture t, int l, int ri, int tp, int b) {} public static void DrawTexture(Rect r, Texture t, int l, int ri, int tp, int b, Material m) {} public static void DrawMesh(Mesh m, Matrix4x4 t, Material mat, int l) {} public static void Blit(Texture s, RenderTexture d) {} }
    // Rendering / assets
    public class Texture : Object { public int width, height; public FilterMode filterMode; public TextureWrapMode wrapMode; public int anisoLevel; public float mipMapBias; }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444, PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4, ATC_RGBA8, BGRA32 }
    public class Texture2D : Texture {
        public Texture2D(int w, int h) {} public Texture2D(int w, int h, TextureFormat f, bool m) {} public Texture2D(int w, int h, TextureFormat f, bool m, bool l) {}
        public TextureFormat format; public int mipmapCount;
        public Color GetPixel(int x, int y) { return new Color(); } public Color GetPixelBilinear(float u, float v) { return new Color(); } public Color[] GetPixels() { return null; } public Color[] GetPixels(int x, int y, int w, int h) { return null; } public Color32[] GetPixels32() { return null; }
        public void SetPixel(int x, int y, Color c) {} public void SetPixels(Color[] c) {} public void SetPixels(int x, int y, int w, int h, Color[] c) {} public void SetPixels32(Color32[] c) {}
        public void Apply() {} public void Apply(bool m) {} public void Apply(bool m, bool n) {} public bool LoadImage(byte[] d) { return false; } public byte[] EncodeToPNG() { return null; } public void ReadPixels(Rect r, int x, int y) {} public void ReadPixels(Rect r, int x, int y, bool m) {} public bool Resize(int w, int h) { return false; } public bool Resize(int w, int h, TextureFormat f, bool m) { return false; } public void Compress(bool h) {}
        public Rect[] PackTextures(Texture2D[] t, int p) { return null; } public Rect[] PackTextures(Texture2D[] t, int p, int m) { return null; }
        public static Texture2D whiteTexture, blackTexture;
    }
    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) {} public static RenderTexture active; public bool Create() { return false; } public void Release() {} }
    public class Shader : Object { public static Shader Find(string n) { return null; } public static int PropertyToID(string n) { return 0; } }
    public class Material : Object {
        public Material(Shader s) {} public Material(Material m) {} public Material(string s) {}
        public Shader shader; public Color color; public Texture mainTexture; public Vector2 mainTextureOffset, mainTextureScale; public int renderQueue; public int passCount;
        public void SetColor(string n, Color c) {} public Color GetColor(string n) { return new Color(); } public void SetTexture(string n, Texture t) {} public Texture GetTexture(string n) { return null; } public void SetFloat(string n, float f) {} public float GetFloat(string n) { return 0; } public void SetVector(string n, Vector4 v) {} public void SetTextureOffset(string n, Vector2 v) {} public void SetTextureScale(string n, Vector2 v) {} public bool HasProperty(string n) { return false; } public bool SetPass(int p) { return false; } public void CopyPropertiesFromMaterial(Material m) {}
    }
    public class Mesh : Object {
        public Mesh() {}
        public Vector3[] vertices, normals; public Vector2[] uv, uv1, uv2; public int[] triangles; public Color[] colors; public Color32[] colors32; public Vector4[] tangents; public Bounds bounds; public int vertexCount, subMeshCount;
        public void Clear() {} public void Clear(bool k) {} public void RecalculateBounds() {} public void RecalculateNormals() {} public void Optimize() {} public void MarkDynamic() {}
        public void SetTriangles(int[] t, int s) {} public int[] GetTriangles(int s) { return null; } public int[] GetIndices(int s) { return null; } public void SetIndices(int[] i, MeshTopology t, int s) {}
        public void CombineMeshes(CombineInstance[] c) {} public void CombineMeshes(CombineInstance[] c, bool m) {} public void CombineMeshes(CombineInstance[] c, bool m, bool u) {}
    }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public struct CombineInstance { public Mesh mesh; public int subMeshIndex; public Matrix4x4 transform; }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class Renderer : Component { public Material material, sharedMaterial; public Material[] materials, sharedMaterials; public bool enabled, isVisible, castShadows, receiveShadows; public Bounds bounds; public int sortingOrder, sortingLayerID, lightmapIndex; public string sortingLayerName; }
    public class MeshRenderer : Renderer {}
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class LineRenderer : Renderer { public void SetPosition(int i, Vector3 p) {} public void SetVertexCount(int c) {} public void SetWidth(float a, float b) {} public void SetColors(Color a, Color b) {} public bool useWorldSpace; }
    public class TextMesh : Component { public string text; public Font font; public int fontSize; public FontStyle fontStyle; public float characterSize, lineSpacing, offsetZ, tabSize; public TextAnchor anchor; public TextAlignment alignment; public Color color; public bool richText; }
    public enum TextAlignment { Left, Center, Right }
    public class Font : Object { public Material material; public bool HasCharacter(char c) { return false; } public void RequestCharactersInTexture(string s) {} public void RequestCharactersInTexture(string s, int z) {} public void RequestCharactersInTexture(string s, int z, FontStyle f) {} public bool GetCharacterInfo(char c, out CharacterInfo i) { i = new CharacterInfo(); return false; } public bool GetCharacterInfo(char c, out CharacterInfo i, int s) { i = new CharacterInfo(); return false; } public bool GetCharacterInfo(char c, out CharacterInfo i, int s, FontStyle f) { i = new CharacterInfo(); return false; } public CharacterInfo[] characterInfo; public static Font CreateDynamicFontFromOSFont(string n, int s) { return null; } public int fontSize, lineHeight, ascent; public bool dynamic; public string[] fontNames; }
    public struct CharacterInfo { public int index, size; public float width; public Rect uv, vert; public bool flipped; public FontStyle style; public int advance, glyphWidth, glyphHeight, minX, maxX, minY, maxY; }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class AudioClip : Object { public float length; public int samples, channels, frequency; public bool isReadyToPlay; }
    public class AudioSource : Behaviour { public AudioClip clip; public float volume, pitch, time, minDistance, maxDistance, panLevel, pan, spread, dopplerLevel; public bool loop, mute, isPlaying, playOnAwake, bypassEffects, ignoreListenerVolume, ignoreListenerPause; public int priority; public AudioRolloffMode rolloffMode; public void Play() {} public void Play(ulong d) {} public void Stop() {} public void Pause() {} public void PlayOneShot(AudioClip c) {} public void PlayOneShot(AudioClip c, float v) {} public void PlayDelayed(float d) {} public static void PlayClipAtPoint(AudioClip c, Vector3 p) {} public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) {} }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public class AudioListener : Behaviour { public static float volume; public static bool pause; }
    public class Camera : Behaviour {
        public static Camera main, current; public static Camera[] allCameras; public float fieldOfView, nearClipPlane, farClipPlane, orthographicSize, aspect, depth; public bool orthographic; public Color backgroundColor; public int cullingMask, pixelWidth, pixelHeight; public Rect rect, pixelRect; public CameraClearFlags clearFlags; public RenderTexture targetTexture; public Matrix4x4 projectionMatrix, worldToCameraMatrix, cameraToWorldMatrix;
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; } public Vector3 WorldToScreenPoint(Vector3 p) { return p; } public Vector3 ViewportToWorldPoint(Vector3 p) { return p; } public Vector3 WorldToViewportPoint(Vector3 p) { return p; } public Vector3 ScreenToViewportPoint(Vector3 p) { return p; } public Vector3 ViewportToScreenPoint(Vector3 p) { return p; }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(); } public Ray ViewportPointToRay(Vector3 p) { return new Ray(); } public void Render() {}
    }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Collider : Component { public bool enabled, isTrigger; public Bounds bounds; public bool Raycast(Ray r, out RaycastHit h, float d) { h = new RaycastHit(); return false; } public Rigidbody attachedRigidbody; public PhysicMaterial material, sharedMaterial; }
    public class PhysicMaterial : Object {}
    public class BoxCollider : Collider { public Vector3 center, size; }
    public class SphereCollider : Collider { public Vector3 center; public float radius; }
    public class MeshCollider : Collider { public Mesh sharedMesh; }
    public class Rigidbody : Component { public Vector3 velocity, angularVelocity, position, centerOfMass; public Quaternion rotation; public float mass, drag, angularDrag; public bool useGravity, isKinematic, freezeRotation, detectCollisions; public RigidbodyConstraints constraints; public void AddForce(Vector3 f) {} public void AddForce(Vector3 f, ForceMode m) {} public void AddForce(float x, float y, float z) {} public void AddTorque(Vector3 f) {} public void MovePosition(Vector3 p) {} public void MoveRotation(Quaternion q) {} public void Sleep() {} public void WakeUp() {} public bool IsSleeping() { return false; } public void AddExplosionForce(float f, Vector3 p, float r) {} public void AddRelativeForce(Vector3 f) {} public void AddRelativeForce(Vector3 f, ForceMode m) {} public void AddRelativeForce(float x, float y, float z) {} public void AddRelativeForce(float x, float y, float z, ForceMode m) {} }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public class Animation : Behaviour, IEnumerable { public AnimationClip clip; public bool playAutomatically, isPlaying, animatePhysics; public WrapMode wrapMode; public AnimationState this[string n] { get { return null; } } public bool Play() { return false; } public bool Play(string n) { return false; } public bool Play(PlayMode m) { return false; } public bool Play(string n, PlayMode m) { return false; } public void Stop() {} public void Stop(string n) {} public void CrossFade(string n) {} public void CrossFade(string n, float f) {} public void Blend(string n) {} public bool IsPlaying(string n) { return false; } public void Sample() {} public void AddClip(AnimationClip c, string n) {} public void Rewind() {} public void Rewind(string n) {} public int GetClipCount() { return 0; } public AnimationState PlayQueued(string n) { return null; } public IEnumerator GetEnumerator() { return null; } }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public class AnimationState : TrackedReference { public bool enabled; public float weight, time, normalizedTime, speed, normalizedSpeed, length; public WrapMode wrapMode; public int layer; public string name; public AnimationClip clip; public AnimationBlendMode blendMode; }
    public enum AnimationBlendMode { Blend, Additive }
    public class TrackedReference {}
    public class AnimationClip : Object { public float length, frameRate; public WrapMode wrapMode; public Bounds localBounds; public void SetCurve(string p, Type t, string n, AnimationCurve c) {} public void AddEvent(AnimationEvent e) {} }
    public class AnimationEvent { public string functionName, stringParameter; public float time, floatParameter; public int intParameter; public Object objectReferenceParameter; }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public class AnimationCurve { public AnimationCurve() {} public AnimationCurve(params Keyframe[] k) {} public Keyframe[] keys; public int length; public WrapMode preWrapMode, postWrapMode; public float Evaluate(float t) { return 0; } public int AddKey(float t, float v) { return 0; } public int AddKey(Keyframe k) { return 0; } public void RemoveKey(int i) {} public int MoveKey(int i, Keyframe k) { return 0; } public void SmoothTangents(int i, float w) {} public Keyframe this[int i] { get { return new Keyframe(); } } public static AnimationCurve Linear(float a, float b, float c, float d) { return null; } public static AnimationCurve EaseInOut(float a, float b, float c, float d) { return null; } }
    public struct Keyframe { public Keyframe(float t, float v) { time = t; value = v; inTangent = outTangent = 0; tangentMode = 0; } public Keyframe(float t, float v, float i, float o) { time = t; value = v; inTangent = i; outTangent = o; tangentMode = 0; } public float time, value, inTangent, outTangent; public int tangentMode; }
    public class GUIElement : Behaviour { public bool HitTest(Vector3 p) { return false; } public bool HitTest(Vector3 p, Camera c) { return false; } public Rect GetScreenRect() { return new Rect(); } }
    public class GUITexture : GUIElement { public Color color; public Texture texture; public Rect pixelInset; public RectOffset border; }
    public class GUIText : GUIElement { public string text; public Material material; public Vector2 pixelOffset; public Font font; public TextAlignment alignment; public TextAnchor anchor; public float lineSpacing, tabSize; public int fontSize; public FontStyle fontStyle; public bool richText; public Color color; }
    public class Terrain : Behaviour { public TerrainData terrainData; public static GameObject CreateTerrainGameObject(TerrainData d) { return null; } public static Terrain activeTerrain; public float SampleHeight(Vector3 p) { return 0; } }
    public class TerrainData : Object { public int heightmapResolution, heightmapWidth, heightmapHeight, alphamapResolution, baseMapResolution; public Vector3 size; public float[,] GetHeights(int x, int y, int w, int h) { return null; } public void SetHeights(int x, int y, float[,] h) {} public SplatPrototype[] splatPrototypes; public float GetHeight(int x, int y) { return 0; } public void SetDetailResolution(int a, int b) {} }
    public class SplatPrototype { public Texture2D texture; public Vector2 tileSize, tileOffset; }
    public class Cursor { public static void SetCursor(Texture2D t, Vector2 h, CursorMode m) {} public static bool visible; }
    public enum CursorMode { Auto, ForceSoftware }
    // GUI
    public class GUIContent { public GUIContent() {} public GUIContent(string t) {} public GUIContent(Texture i) {} public GUIContent(string t, Texture i) {} public GUIContent(string t, string tip) {} public GUIContent(Texture i, string tip) {} public GUIContent(string t, Texture i, string tip) {} public GUIContent(GUIContent c) {} public string text, tooltip; public Texture image; public static GUIContent none; }
    public class GUIStyle {
        public GUIStyle() {} public GUIStyle(GUIStyle s) {}
        public GUIStyleState normal, hover, active, focused, onNormal, onHover, onActive, onFocused; public RectOffset border, margin, padding, overflow; public Font font; public int fontSize; public FontStyle fontStyle; public TextAnchor alignment; public bool wordWrap, richText, stretchWidth, stretchHeight; public TextClipping clipping; public ImagePosition imagePosition; public Vector2 contentOffset; public float fixedWidth, fixedHeight, lineHeight; public string name; public static GUIStyle none;
        public Vector2 CalcSize(GUIContent c) { return new Vector2(); } public float CalcHeight(GUIContent c, float w) { return 0; } public void CalcMinMaxWidth(GUIContent c, out float min, out float max) { min = max = 0; } public Vector2 GetCursorPixelPosition(Rect r, GUIContent c, int i) { return new Vector2(); } public int GetCursorStringIndex(Rect r, GUIContent c, Vector2 p) { return 0; }
        public void Draw(Rect r, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, GUIContent c, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, string t, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, Texture t, bool h, bool a, bool o, bool f) {} public void Draw(Rect r, GUIContent c, int id) {} public void Draw(Rect r, GUIContent c, int id, bool on) {}
        public static implicit operator GUIStyle(string s) { return null; }
    }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
    public class GUIStyleState { public Texture2D background; public Color textColor; }
    public class GUISkin : ScriptableObject { public Font font; public GUIStyle box, label, textField, textArea, button, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb, horizontalScrollbar, horizontalScrollbarThumb, horizontalScrollbarLeftButton, horizontalScrollbarRightButton, verticalScrollbar, verticalScrollbarThumb, verticalScrollbarUpButton, verticalScrollbarDownButton, scrollView; public GUIStyle[] customStyles; public GUISettings settings; public GUIStyle GetStyle(string n) { return null; } public GUIStyle FindStyle(string n) { return null; } }
    public class GUISettings { public bool doubleClickSelectsWord, tripleClickSelectsLine; public Color cursorColor, selectionColor; public float cursorFlashSpeed; }
    public sealed class GUILayoutOption {}
    public class Event { public static Event current; public EventType type; public Vector2 mousePosition, delta; public int button, clickCount; public KeyCode keyCode; public char character; public bool shift, control, alt, command, capsLock, isMouse, isKey, functionKey; public EventModifiers modifiers; public void Use() {} public string commandName; public EventType GetTypeForControl(int id) { return type; } public static Event KeyboardEvent(string k) { return null; } }
    [Flags] public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, DragExited = 15, Ignore = 11, Used = 12, ValidateCommand = 13, ExecuteCommand = 14, ContextClick = 16 }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public class GUI {
        public static Color color, backgroundColor, contentColor; public static bool enabled, changed; public static GUISkin skin; public static int depth; public static Matrix4x4 matrix; public static string tooltip;
        public delegate void WindowFunction(int id);
        public static void Label(Rect r, string t) {} public static void Label(Rect r, Texture t) {} public static void Label(Rect r, GUIContent c) {} public static void Label(Rect r, string t, GUIStyle s) {} public static void Label(Rect r, Texture t, GUIStyle s) {} public static void Label(Rect r, GUIContent c, GUIStyle s) {}
        public static void Box(Rect r, string t) {} public static void Box(Rect r, Texture t) {} public static void Box(Rect r, GUIContent c) {} public static void Box(Rect r, string t, GUIStyle s) {} public static void Box(Rect r, Texture t, GUIStyle s) {} public static void Box(Rect r, GUIContent c, GUIStyle s) {}
        public static bool Button(Rect r, string t) { return false; } public static bool Button(Rect r, Texture t) { return false; } public static bool Button(Rect r, GUIContent c) { return false; } public static bool Button(Rect r, string t, GUIStyle s) { return false; } public static bool Button(Rect r, Texture t, GUIStyle s) { return false; } public static bool Button(Rect r, GUIContent c, GUIStyle s) { return false; }
        public static bool RepeatButton(Rect r, string t) { return false; } public static bool RepeatButton(Rect r, GUIContent c, GUIStyle s) { return false; }
        public static bool Toggle(Rect r, bool v, string t) { return v; } public static bool Toggle(Rect r, bool v, Texture t) { return v; } public static bool Toggle(Rect r, bool v, GUIContent c) { return v; } public static bool Toggle(Rect r, bool v, string t, GUIStyle s) { return v; } public static bool Toggle(Rect r, bool v, Texture t, GUIStyle s) { return v; } public static bool Toggle(Rect r, bool v, GUIContent c, GUIStyle s) { return v; }
        public static string TextField(Rect r, string t) { return t; } public static string TextField(Rect r, string t, int m) { return t; } public static string TextField(Rect r, string t, GUIStyle s) { return t; } public static string TextField(Rect r, string t, int m, GUIStyle s) { return t; }
        public static string TextArea(Rect r, string t) { return t; } public static string TextArea(Rect r, string t, int m) { return t; } public static string TextArea(Rect r, string t, GUIStyle s) { return t; } public static string TextArea(Rect r, string t, int m, GUIStyle s) { return t; }
        public static string PasswordField(Rect r, string t, char c) { return t; } public static string PasswordField(Rect r, string t, char c, int m) { return t; } public static string PasswordField(Rect r, string t, char c, GUIStyle s) { return t; }
        public static void DrawTexture(Rect r, Texture t) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool a) {} public static void DrawTexture(Rect r, Texture t, ScaleMode m, bool a, float ar) {} public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect c) {} public static void DrawTextureWithTexCoords(Rect r, Texture t, Rect c, bool a) {}
        public static void BeginGroup(Rect r) {} public static void BeginGroup(Rect r, string t) {} public static void BeginGroup(Rect r, GUIStyle s) {} public static void BeginGroup(Rect r, GUIContent c, GUIStyle s) {} public static void EndGroup() {}
        public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v) { return s; } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, bool h, bool vv) { return s; } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, GUIStyle h, GUIStyle vv) { return s; } public static Vector2 BeginScrollView(Rect p, Vector2 s, Rect v, bool ah, bool av, GUIStyle h, GUIStyle vv) { return s; } public static void EndScrollView() {} public static void EndScrollView(bool h) {} public static void ScrollTo(Rect r) {}
        public static float HorizontalSlider(Rect r, float v, float a, float b) { return v; } public static float VerticalSlider(Rect r, float v, float a, float b) { return v; } public static float HorizontalScrollbar(Rect r, float v, float s, float a, float b) { return v; } public static float VerticalScrollbar(Rect r, float v, float s, float a, float b) { return v; }
        public static int Toolbar(Rect r, int s, string[] t) { return s; } public static int SelectionGrid(Rect r, int s, string[] t, int x) { return s; } public static int SelectionGrid(Rect r, int s, GUIContent[] t, int x) { return s; } public static int SelectionGrid(Rect r, int s, GUIContent[] t, int x, GUIStyle st) { return s; }
        public static Rect Window(int id, Rect r, WindowFunction f, string t) { return r; } public static Rect Window(int id, Rect r, WindowFunction f, GUIContent t) { return r; } public static Rect Window(int id, Rect r, WindowFunction f, string t, GUIStyle s) { return r; } public static Rect ModalWindow(int id, Rect r, WindowFunction f, string t) { return r; } public static void DragWindow() {} public static void DragWindow(Rect r) {} public static void BringWindowToFront(int id) {} public static void FocusWindow(int id) {} public static void UnfocusWindow() {}
        public static void SetNextControlName(string n) {} public static string GetNameOfFocusedControl() { return null; } public static void FocusControl(string n) {}
    }
    public class GUILayout {
        public static GUILayoutOption Width(float f) { return null; } public static GUILayoutOption Height(float f) { return null; } public static GUILayoutOption MinWidth(float f) { return null; } public static GUILayoutOption MaxWidth(float f) { return null; } public static GUILayoutOption MinHeight(float f) { return null; } public static GUILayoutOption MaxHeight(float f) { return null; } public static GUILayoutOption ExpandWidth(bool b) { return null; } public static GUILayoutOption ExpandHeight(bool b) { return null; }
        public static void Label(string t, params GUILayoutOption[] o) {} public static void Label(Texture t, params GUILayoutOption[] o) {} public static void Label(GUIContent c, params GUILayoutOption[] o) {} public static void Label(string t, GUIStyle s, params GUILayoutOption[] o) {} public static void Label(Texture t, GUIStyle s, params GUILayoutOption[] o) {} public static void Label(GUIContent c, GUIStyle s, params GUILayoutOption[] o) {}
        public static void Box(string t, params GUILayoutOption[] o) {} public static void Box(Texture t, params GUILayoutOption[] o) {} public static void Box(GUIContent c, params GUILayoutOption[] o) {} public static void Box(string t, GUIStyle s, params GUILayoutOption[] o) {} public static void Box(Texture t, GUIStyle s, params GUILayoutOption[] o) {} public static void Box(GUIContent c, GUIStyle s, params GUILayoutOption[] o) {}
        public static bool Button(string t, params GUILayoutOption[] o) { return false; } public static bool Button(Texture t, params GUILayoutOption[] o) { return false; } public static bool Button(GUIContent c, params GUILayoutOption[] o) { return false; } public static bool Button(string t, GUIStyle s, params GUILayoutOption[] o) { return false; } public static bool Button(Texture t, GUIStyle s, params GUILayoutOption[] o) { return false; } public static bool Button(GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return false; }
        public static bool Toggle(bool v, string t, params GUILayoutOption[] o) { return v; } public static bool Toggle(bool v, Texture t, params GUILayoutOption[] o) { return v; } public static bool Toggle(bool v, GUIContent c, params GUILayoutOption[] o) { return v; } public static bool Toggle(bool v, string t, GUIStyle s, params GUILayoutOption[] o) { return v; } public static bool Toggle(bool v, Texture t, GUIStyle s, params GUILayoutOption[] o) { return v; } public static bool Toggle(bool v, GUIContent c, GUIStyle s, params GUILayoutOption[] o) { return v; }
        public static string TextField(string t, params GUILayoutOption[] o) { return t; } public static string TextField(string t, int m, params GUILayoutOption[] o) { return t; } public static string TextField(string t, GUIStyle s, params GUILayoutOption[] o) { return t; } public static string TextField(string t, int m, GUIStyle s, params GUILayoutOption[] o) { return t; }
        public static string TextArea(string t, params GUILayoutOption[] o) { return t; } public static string TextArea(string t, GUIStyle s, params GUILayoutOption[] o) { return t; }
        public static void BeginHorizontal(params GUILayoutOption[] o) {} public static void BeginHorizontal(GUIStyle s, params GUILayoutOption[] o) {} public static void BeginHorizontal(string t, GUIStyle s, params GUILayoutOption[] o) {} public static void EndHorizontal() {}
        public static void BeginVertical(params GUILayoutOption[] o) {} public static void BeginVertical(GUIStyle s, params GUILayoutOption[] o) {} public static void BeginVertical(string t, GUIStyle s, params GUILayoutOption[] o) {} public static void EndVertical() {}
        public static void BeginArea(Rect r) {} public static void BeginArea(Rect r, string t) {} public static void BeginArea(Rect r, GUIStyle s) {} public static void BeginArea(Rect r, GUIContent c, GUIStyle s) {} public static void EndArea() {}
        public static Vector2 BeginScrollView(Vector2 p, params GUILayoutOption[] o) { return p; } public static Vector2 BeginScrollView(Vector2 p, GUIStyle s, params GUILayoutOption[] o) { return p; } public static Vector2 BeginScrollView(Vector2 p, bool h, bool v, params GUILayoutOption[] o) { return p; } public static Vector2 BeginScrollView(Vector2 p, GUIStyle h, GUIStyle v, params GUILayoutOption[] o) { return p; } public static Vector2 BeginScrollView(Vector2 p, bool ah, bool av, GUIStyle h, GUIStyle v, GUIStyle bg, params GUILayoutOption[] o) { return p; } public static void EndScrollView() {}
        public static void FlexibleSpace() {} public static void Space(float f) {}
        public static Rect Window(int id, Rect r, GUI.WindowFunction f, string t, params GUILayoutOption[] o) { return r; } public static Rect Window(int id, Rect r, GUI.WindowFunction f, GUIContent t, params GUILayoutOption[] o) { return r; } public static Rect Window(int id, Rect r, GUI.WindowFunction f, string t, GUIStyle s, params GUILayoutOption[] o) { return r; } public static Rect Window(int id, Rect r, GUI.WindowFunction f, Texture t, params GUILayoutOption[] o) { return r; }
        public static float HorizontalSlider(float v, float a, float b, params GUILayoutOption[] o) { return v; } public static int Toolbar(int s, string[] t, params GUILayoutOption[] o) { return s; } public static int SelectionGrid(int s, string[] t, int x, params GUILayoutOption[] o) { return s; }
    }
    public class GUILayoutUtility { public static Rect GetLastRect() { return new Rect(); } public static Rect GetRect(float w, float h) { return new Rect(); } public static Rect GetRect(GUIContent c, GUIStyle s) { return new Rect(); } public static Rect GetRect(float w, float h, GUIStyle s) { return new Rect(); } }
    public class GUIUtility { public static Vector2 GUIToScreenPoint(Vector2 p) { return p; } public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; } public static int hotControl, keyboardControl; public static int GetControlID(FocusType f) { return 0; } public static object GetStateObject(Type t, int id) { return null; } public static void RotateAroundPivot(float a, Vector2 p) {} public static void ScaleAroundPivot(Vector2 s, Vector2 p) {} public static void ExitGUI() {} public static string systemCopyBuffer; }
    public enum FocusType { Native, Keyboard, Passive }
    // Attributes
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) {} public RequireComponent(Type t, Type t2) {} public RequireComponent(Type t, Type t2, Type t3) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute {}
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}
    [AttributeUsage(AttributeTargets.All)] public sealed class ExecuteInEditMode : Attribute {}
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) {} public AddComponentMenu(string m, int o) {} }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute {}
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float a, float b) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string t) {} }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute {}
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute {}
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string n) {} }
    public sealed class NonSerialized : Attribute {}
    public static class Profiler { public static void BeginSample(string n) {} public static void BeginSample(string n, Object o) {} public static void EndSample() {} public static bool enabled; public static string logFile; public static bool enableBinaryLog; public static uint usedHeapSize; public static uint GetMonoHeapSize() { return 0; } public static uint GetTotalAllocatedMemory() { return 0; } public static uint GetTotalReservedMemory() { return 0; } public static uint GetTotalUnusedReservedMemory() { return 0; } public static uint GetMonoUsedSize() { return 0; } }
    // Social
    public static class Social { public static SocialPlatforms.ILocalUser localUser; public static SocialPlatforms.ISocialPlatform Active; public static void ReportScore(long s, string b, Action<bool> cb) {} public static void ReportProgress(string a, double p, Action<bool> cb) {} public static void ShowLeaderboardUI() {} public static void ShowAchievementsUI() {} public static void LoadScores(string b, Action<SocialPlatforms.IScore[]> cb) {} public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> cb) {} public static SocialPlatforms.ILeaderboard CreateLeaderboard() { return null; } }
}
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } bool isFriend { get; } UserState state { get; } Texture2D image { get; } }
    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> cb); void LoadFriends(Action<bool> cb); IUserProfile[] friends { get; } bool authenticated { get; } bool underage { get; } }
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public interface IScore { string leaderboardID { get; set; } long value { get; set; } string userID { get; } int rank { get; } string formattedValue { get; } DateTime date { get; } void ReportScore(Action<bool> cb); }
    public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } bool hidden { get; } DateTime lastReportedDate { get; } void ReportProgress(Action<bool> cb); }
    public interface ILeaderboard { string id { get; set; } UserScope userScope { get; set; } Range range { get; set; } TimeScope timeScope { get; set; } bool loading { get; } IScore localUserScore { get; } uint maxRange { get; } IScore[] scores { get; } string title { get; } void SetUserFilter(string[] ids); void LoadScores(Action<bool> cb); }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }
    public struct Range { public int from, count; public Range(int f, int c) { from = f; count = c; } }
    public interface ISocialPlatform { ILocalUser localUser { get; } }
}
namespace UnityEditor
{
    public class Editor : UnityEngine.ScriptableObject { public UnityEngine.Object target; public virtual void OnInspectorGUI() {} }
    public class EditorWindow : UnityEngine.ScriptableObject {}
    public sealed class MenuItem : System.Attribute { public MenuItem(string p) {} }
    public sealed class CustomEditor : System.Attribute { public CustomEditor(System.Type t) {} }
}

