// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: rendering. Nothing is drawn; what the code stores and reads back is kept: texture pixels, material
// properties, mesh data, renderer state; cameras map screen, viewport and world points.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
namespace UnityEngine
{
    /// <summary>
    /// The draw calls are empty here, and color and matrix are only stored; in Unity these calls
    /// draw helper shapes in the Scene view.
    /// </summary>
    public static class Gizmos { public static Color color = Color.white; public static Matrix4x4 matrix = Matrix4x4.identity; public static void DrawCube(Vector3 c, Vector3 s) {} public static void DrawWireCube(Vector3 c, Vector3 s) {} public static void DrawSphere(Vector3 c, float r) {} public static void DrawWireSphere(Vector3 c, float r) {} public static void DrawLine(Vector3 a, Vector3 b) {} public static void DrawRay(Vector3 a, Vector3 b) {} public static void DrawIcon(Vector3 c, string n) {} }
    /// <summary>
    /// All calls have empty bodies: nothing is drawn and Blit leaves the destination unchanged,
    /// whereas Unity draws the texture or mesh and Blit fills the render texture from the source.
    /// </summary>
    public static class Graphics { public static void DrawTexture(Rect r, Texture t) {} public static void DrawTexture(Rect r, Texture t, Material m) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Material m) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Color c) {} public static void DrawTexture(Rect r, Texture t, Rect s, int l, int ri, int tp, int b, Color c, Material m) {} public static void DrawTexture(Rect r, Texture t, int l, int ri, int tp, int b) {} public static void DrawTexture(Rect r, Texture t, int l, int ri, int tp, int b, Material m) {} public static void DrawMesh(Mesh m, Matrix4x4 t, Material mat, int l) {} public static void Blit(Texture s, RenderTexture d) {} }
    public static class GeometryUtility {
        // The six planes (left, right, bottom, top, near, far), normals pointing inwards.
        public static Plane[] CalculateFrustumPlanes(Camera c) {
            Vector3[] n = new Vector3[4], f = new Vector3[4];
            for (int i = 0; i < 4; i++) { Vector3 v = new Vector3(i % 2, i / 2, c.nearClipPlane); n[i] = c.ViewportToWorldPoint(v); v.z = c.farClipPlane; f[i] = c.ViewportToWorldPoint(v); }
            return new[] { P(n[0], f[0], n[2]), P(n[1], n[3], f[1]), P(n[0], n[1], f[0]), P(n[2], f[2], n[3]), P(n[0], n[2], n[1]), P(f[0], f[1], f[2]) };
        }
        static Plane P(Vector3 a, Vector3 b, Vector3 c) { return new Plane(Vector3.Cross(b - a, c - a), a); }
        // From a projection * view matrix, row combinations (clip-space planes).
        public static Plane[] CalculateFrustumPlanes(Matrix4x4 m) {
            Plane[] p = new Plane[6]; int[] row = { 0, 0, 1, 1, 2, 2 }; float[] sg = { 1, -1, 1, -1, 1, -1 };
            for (int i = 0; i < 6; i++) {
                Vector3 n = new Vector3(m[3, 0] + sg[i] * m[row[i], 0], m[3, 1] + sg[i] * m[row[i], 1], m[3, 2] + sg[i] * m[row[i], 2]); float d = m[3, 3] + sg[i] * m[row[i], 3], l = n.magnitude;
                p[i] = new Plane { normal = l > 0 ? n / l : n, distance = l > 0 ? d / l : d };
            }
            return p;
        }
        public static bool TestPlanesAABB(Plane[] p, Bounds b) {
            foreach (Plane pl in p) { Vector3 e = b.extents; float r = e.x * Mathf.Abs(pl.normal.x) + e.y * Mathf.Abs(pl.normal.y) + e.z * Mathf.Abs(pl.normal.z); if (Vector3.Dot(pl.normal, b.center) + pl.distance + r < 0) return false; }
            return true;
        }
    }
    // Textures
    public class Texture : Object { public int width, height; public FilterMode filterMode = FilterMode.Bilinear; public TextureWrapMode wrapMode; public int anisoLevel = 1; public float mipMapBias; }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum TextureFormat { Alpha8 = 1, ARGB4444, RGB24, RGBA32, ARGB32, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444, PVRTC_RGB2 = 30, PVRTC_RGBA2, PVRTC_RGB4, PVRTC_RGBA4, ETC_RGB4, ATC_RGB4, ATC_RGBA8, BGRA32 }
    // Pixels are kept row by row from the bottom, as in the engine.
    public class Texture2D : Texture {
        Color[] m_px;
        public Texture2D(int w, int h) : this(w, h, TextureFormat.ARGB32, true) {} public Texture2D(int w, int h, TextureFormat f, bool m) : this(w, h, f, m, false) {}
        /// <summary>
        /// The linear argument l is ignored here; in Unity it makes the texture hold linear rather
        /// than sRGB color data.
        /// </summary>
        public Texture2D(int w, int h, TextureFormat f, bool m, bool l) { width = w; height = h; format = f; mipmapCount = m ? 1 + (int)Math.Log(Math.Max(1, Math.Max(w, h)), 2) : 1; m_px = new Color[Math.Max(0, w * h)]; }
        public TextureFormat format; public int mipmapCount;
        int Wrap(int v, int n) { return wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(v, 0, n - 1) : ((v % n) + n) % n; }
        public Color GetPixel(int x, int y) { return width <= 0 || height <= 0 ? new Color() : m_px[Wrap(y, height) * width + Wrap(x, width)]; }
        public Color GetPixelBilinear(float u, float v) {
            float x = u * width - 0.5f, y = v * height - 0.5f; int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y); float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        public Color[] GetPixels() { return (Color[])m_px.Clone(); }
        public Color[] GetPixels(int x, int y, int w, int h) { Color[] c = new Color[w * h]; for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) c[j * w + i] = m_px[(y + j) * width + x + i]; return c; }
        public Color32[] GetPixels32() { return Array.ConvertAll(m_px, c => (Color32)c); }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_px[y * width + x] = c; }
        public void SetPixels(Color[] c) { SetPixels(0, 0, width, height, c); }
        public void SetPixels(int x, int y, int w, int h, Color[] c) { if (c == null || c.Length < w * h) throw new ArgumentException("Array size must be at least width*height"); for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) SetPixel(x + i, y + j, c[j * w + i]); }
        public void SetPixels32(Color32[] c) { SetPixels(Array.ConvertAll(c, p => (Color)p)); }
        /// <summary>
        /// Apply does nothing: pixels that were set are read back from the array at once, whereas
        /// Unity needs Apply to upload changes before they are rendered.
        /// </summary>
        public void Apply() {} public void Apply(bool m) {} public void Apply(bool m, bool n) {}
        // No image decoder: the texture is left as it is.
        public bool LoadImage(byte[] d) { return false; }
        // A real PNG (8-bit RGBA) of the kept pixels.
        public byte[] EncodeToPNG() {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--) { z.WriteByte(0); for (int x = 0; x < width; x++) { Color32 c = m_px[y * width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); } }
            MemoryStream png = new MemoryStream(); png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Chunk(Stream s, string type, byte[] data) {
            byte[] td = new byte[4 + data.Length]; for (int i = 0; i < 4; i++) td[i] = (byte)type[i]; Array.Copy(data, 0, td, 4, data.Length);
            uint crc = 0xFFFFFFFF; foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; } crc ^= 0xFFFFFFFF;
            int n = data.Length; s.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }, 0, 4); s.Write(td, 0, td.Length); s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }
        // Nothing is rendered, so the screen reads as black.
        public void ReadPixels(Rect r, int x, int y) { for (int j = 0; j < (int)r.height; j++) for (int i = 0; i < (int)r.width; i++) SetPixel(x + i, y + j, Color.black); } public void ReadPixels(Rect r, int x, int y, bool m) { ReadPixels(r, x, y); }
        public bool Resize(int w, int h) { width = w; height = h; m_px = new Color[Math.Max(0, w * h)]; return true; } public bool Resize(int w, int h, TextureFormat f, bool m) { format = f; return Resize(w, h); } public void Compress(bool h) {}
        // Shelf packing into this texture, which grows to hold them (up to the given size); the rects are in UV units.
        public Rect[] PackTextures(Texture2D[] t, int p) { return PackTextures(t, p, 2048); }
        public Rect[] PackTextures(Texture2D[] t, int p, int m) {
            int x = 0, y = 0, row = 0, w = 0; Vector2[] at = new Vector2[t.Length];
            // Nothing is scaled down here: a texture wider than m still gets a shelf of its own,
            // and the height is not limited by m. Unity shrinks the packed textures to fit the
            // maximum size.
            for (int i = 0; i < t.Length; i++) { if (x > 0 && x + t[i].width > m) { x = 0; y += row + p; row = 0; } at[i] = new Vector2(x, y); x += t[i].width + p; w = Math.Max(w, x - p); row = Math.Max(row, t[i].height); }
            Resize(Math.Max(1, w), Math.Max(1, y + row)); Rect[] r = new Rect[t.Length];
            for (int i = 0; i < t.Length; i++) { SetPixels((int)at[i].x, (int)at[i].y, t[i].width, t[i].height, t[i].GetPixels()); r[i] = new Rect(at[i].x / width, at[i].y / height, (float)t[i].width / width, (float)t[i].height / height); }
            return r;
        }
        static Texture2D Solid(Color c) { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_px[i] = c; return t; }
        static Texture2D s_white, s_black;
        public static Texture2D whiteTexture => s_white ??= Solid(Color.white); public static Texture2D blackTexture => s_black ??= Solid(Color.black);
    }
    public class RenderTexture : Texture { public RenderTexture(int w, int h, int d) { width = w; height = h; } public static RenderTexture active; public bool Create() { return true; } public void Release() {} }
    public class Shader : Object {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        // No shader files exist: a shader found by name is a blank one of that name.
        public static Shader Find(string n) { return new Shader { name = n }; }
        public static int PropertyToID(string n) { if (!s_ids.TryGetValue(n, out int id)) s_ids[n] = id = s_ids.Count + 1; return id; }
    }
    public class Material : Object {
        Dictionary<string, object> m_p = new Dictionary<string, object>();
        /// <summary>
        /// The string constructor takes its argument as a shader name; in Unity that string is the
        /// source text of a shader.
        /// </summary>
        public Material(Shader s) { shader = s; color = Color.white; } public Material(Material m) { shader = m.shader; name = m.name; renderQueue = m.renderQueue; CopyPropertiesFromMaterial(m); } public Material(string s) : this(new Shader { name = s }) {}
        public Shader shader; public int renderQueue = 2000; public int passCount = 1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_o", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_s", Vector2.one); } set { SetTextureScale("_MainTex", value); } }
        T Get<T>(string n, T d) { return m_p.TryGetValue(n, out object o) && o is T t ? t : d; }
        public void SetColor(string n, Color c) { m_p[n] = c; } public Color GetColor(string n) { return Get(n, new Color()); } public void SetTexture(string n, Texture t) { m_p[n] = t; } public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public void SetFloat(string n, float f) { m_p[n] = f; } public float GetFloat(string n) { return Get(n, 0f); } public void SetVector(string n, Vector4 v) { m_p[n] = v; }
        public void SetTextureOffset(string n, Vector2 v) { m_p[n + "_ST_o"] = v; } public void SetTextureScale(string n, Vector2 v) { m_p[n + "_ST_s"] = v; }
        /// <summary>
        /// HasProperty is true only for names set on this material or copied from another, whereas
        /// Unity asks the shader. SetPass activates nothing and only checks the pass index against
        /// passCount.
        /// </summary>
        public bool HasProperty(string n) { return m_p.ContainsKey(n); } public bool SetPass(int p) { return p >= 0 && p < passCount; } public void CopyPropertiesFromMaterial(Material m) { m_p = new Dictionary<string, object>(m.m_p); }
    }
    public class Mesh : Object {
        List<int[]> m_sub = new List<int[]> { new int[0] };
        public Mesh() {}
        /// <summary>
        /// The arrays are public fields, so reading one gives the mesh's own array and writing into
        /// it changes the mesh; Unity's vertices, uv and similar properties return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0]; public Vector2[] uv = new Vector2[0], uv1 = new Vector2[0], uv2 = new Vector2[0]; public Color[] colors = new Color[0]; public Color32[] colors32 = new Color32[0]; public Vector4[] tangents = new Vector4[0]; public Bounds bounds;
        public int[] triangles { get { return m_sub[0]; } set { m_sub = new List<int[]> { value ?? new int[0] }; RecalculateBounds(); } }
        public int vertexCount => vertices == null ? 0 : vertices.Length; public int subMeshCount { get { return m_sub.Count; } set { while (m_sub.Count < value) m_sub.Add(new int[0]); if (value > 0 && value < m_sub.Count) m_sub.RemoveRange(value, m_sub.Count - value); } }
        public void Clear() { Clear(false); } public void Clear(bool k) { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; uv1 = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0]; tangents = new Vector4[0]; m_sub = new List<int[]> { new int[0] }; bounds = new Bounds(); }
        public void RecalculateBounds() {
            if (vertices == null || vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 a = vertices[0], b = vertices[0]; foreach (Vector3 v in vertices) { a = Vector3.Min(a, v); b = Vector3.Max(b, v); }
            bounds = new Bounds(); bounds.SetMinMax(a, b);
        }
        public void RecalculateNormals() {
            Vector3[] n = new Vector3[vertexCount];
            foreach (int[] t in m_sub) for (int i = 0; i + 2 < t.Length; i += 3) { Vector3 f = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]); n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f; }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized; normals = n;
        }
        public void Optimize() {} public void MarkDynamic() {}
        /// <summary>
        /// SetIndices ignores the topology and stores the indices as triangles of sub-mesh s; Unity
        /// keeps the given topology (lines, points, quads).
        /// </summary>
        public void SetTriangles(int[] t, int s) { subMeshCount = Math.Max(subMeshCount, s + 1); m_sub[s] = t ?? new int[0]; } public int[] GetTriangles(int s) { return (int[])m_sub[s].Clone(); } public int[] GetIndices(int s) { return GetTriangles(s); } public void SetIndices(int[] i, MeshTopology t, int s) { SetTriangles(i, s); }
        public void CombineMeshes(CombineInstance[] c) { CombineMeshes(c, true, true); } public void CombineMeshes(CombineInstance[] c, bool m) { CombineMeshes(c, m, true); }
        // Appends the meshes (moved by their matrices when asked), in one sub-mesh or one each.
        public void CombineMeshes(CombineInstance[] c, bool m, bool u) {
            List<Vector3> v = new List<Vector3>(); List<Vector2> t = new List<Vector2>(); List<int[]> subs = new List<int[]>(); List<int> merged = new List<int>();
            foreach (CombineInstance ci in c) {
                if (ci.mesh == null) continue; int o = v.Count;
                foreach (Vector3 p in ci.mesh.vertices) v.Add(u ? ci.transform.MultiplyPoint(p) : p);
                Vector2[] cuv = ci.mesh.uv; for (int i = 0; i < ci.mesh.vertexCount; i++) t.Add(cuv != null && i < cuv.Length ? cuv[i] : Vector2.zero);
                int[] tri = Array.ConvertAll(ci.mesh.m_sub[Math.Min(ci.subMeshIndex, ci.mesh.m_sub.Count - 1)], i => i + o);
                if (m) merged.AddRange(tri); else subs.Add(tri);
            }
            // Only positions, the first UV set and the indices survive: Clear empties normals,
            // colors, tangents, uv1 and uv2, whereas Unity combines those too.
            Clear(); vertices = v.ToArray(); uv = t.ToArray(); m_sub = m ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] }); RecalculateBounds();
        }
    }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public struct CombineInstance { public Mesh mesh; public int subMeshIndex; public Matrix4x4 transform; }
    // mesh and sharedMesh are one mesh here (the engine copies on first read of mesh).
    public class MeshFilter : Component { public Mesh sharedMesh; public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } } }
    public class Renderer : Component {
        Material[] m_mats = new Material[0];
        public Material sharedMaterial { get { return m_mats.Length > 0 ? m_mats[0] : null; } set { if (m_mats.Length == 0) m_mats = new Material[1]; m_mats[0] = value; } }
        // A renderer with no material gets a default one on first use, as the engine does.
        public Material material { get { if (sharedMaterial == null) sharedMaterial = new Material(Shader.Find("Diffuse")); return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] sharedMaterials { get { return (Material[])m_mats.Clone(); } set { m_mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
        /// <summary>
        /// materials, like material, returns the shared objects themselves, so a change reaches
        /// every renderer using them; Unity makes per-renderer copies on the first read of material
        /// or materials.
        /// </summary>
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        /// <summary>
        /// isVisible just follows enabled, whereas Unity reports whether any camera sees the
        /// renderer.
        /// </summary>
        public bool enabled = true, castShadows = true, receiveShadows = true; public bool isVisible => enabled; public int sortingOrder, sortingLayerID, lightmapIndex = -1; public string sortingLayerName = "Default";
        // World-space box of the mesh of this object's MeshFilter.
        public Bounds bounds { get {
            MeshFilter f = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null; Mesh m = f != null ? f.sharedMesh : (this as SkinnedMeshRenderer)?.sharedMesh;
            Bounds b = m != null ? m.bounds : new Bounds(); if (transform == null) return b;
            Vector3 lo = b.min, hi = b.max; Bounds w = new Bounds(transform.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++) w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
            return w;
        } }
    }
    public class MeshRenderer : Renderer {}
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class LineRenderer : Renderer {
        internal Vector3[] m_points = new Vector3[2]; internal Color m_c0 = Color.white, m_c1 = Color.white; internal float m_w0 = 1, m_w1 = 1;
        public void SetPosition(int i, Vector3 p) { m_points[i] = p; } public void SetVertexCount(int c) { Array.Resize(ref m_points, Math.Max(0, c)); } public void SetWidth(float a, float b) { m_w0 = a; m_w1 = b; } public void SetColors(Color a, Color b) { m_c0 = a; m_c1 = b; } public bool useWorldSpace = true;
    }
    public class TextMesh : Component { public string text = ""; public Font font; public int fontSize; public FontStyle fontStyle; public float characterSize = 1, lineSpacing = 1, offsetZ, tabSize = 4; public TextAnchor anchor; public TextAlignment alignment; public Color color = Color.white; public bool richText = true; }
    public enum TextAlignment { Left, Center, Right }
    // A font without glyph tables: a dynamic font has every character, 0.6 of its size wide.
    public class Font : Object {
        public Material material; public bool HasCharacter(char c) { return dynamic || Array.Exists(characterInfo ?? new CharacterInfo[0], i => i.index == c); }
        public void RequestCharactersInTexture(string s) {} public void RequestCharactersInTexture(string s, int z) {} public void RequestCharactersInTexture(string s, int z, FontStyle f) {}
        public bool GetCharacterInfo(char c, out CharacterInfo i) { return GetCharacterInfo(c, out i, 0, FontStyle.Normal); } public bool GetCharacterInfo(char c, out CharacterInfo i, int s) { return GetCharacterInfo(c, out i, s, FontStyle.Normal); }
        public bool GetCharacterInfo(char c, out CharacterInfo i, int s, FontStyle f) {
            i = new CharacterInfo(); foreach (CharacterInfo ci in characterInfo ?? new CharacterInfo[0]) if (ci.index == c) { i = ci; return true; }
            // Any character of a dynamic font gets metrics made from its size, even without
            // RequestCharactersInTexture; Unity returns false for a character not yet requested
            // into the font texture.
            if (!dynamic) return false; int z = s > 0 ? s : fontSize > 0 ? fontSize : 16; int w = (int)(z * 0.6f);
            i = new CharacterInfo { index = c, size = z, style = f, width = w, advance = w, glyphWidth = w, glyphHeight = z, maxX = w, maxY = z, vert = new Rect(0, 0, w, -z) }; return true;
        }
        public CharacterInfo[] characterInfo = new CharacterInfo[0]; public static Font CreateDynamicFontFromOSFont(string n, int s) { return new Font { name = n, fontSize = s, dynamic = true, fontNames = new[] { n }, lineHeight = (int)(s * 1.2f), ascent = s }; }
        public int fontSize, lineHeight, ascent; public bool dynamic; public string[] fontNames = new string[0];
    }
    public struct CharacterInfo { public int index, size; public float width; public Rect uv, vert; public bool flipped; public FontStyle style; public int advance, glyphWidth, glyphHeight, minX, maxX, minY, maxY; }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    // Cameras look along their local +z. Screen points are pixels from the bottom left; z is the distance in front.
    public class Camera : Behaviour {
        // The enabled camera tagged "MainCamera".
        public static Camera main { get { foreach (Camera c in All()) if (c.CompareTag("MainCamera")) return c; return null; } }
        public static Camera current; public static Camera[] allCameras => All().ToArray();
        static List<Camera> All() { List<Camera> l = new List<Camera>(); Object[] o = FindObjectsOfType(typeof(Camera)); if (o != null) foreach (Object x in o) if (x is Camera c && c.enabled) l.Add(c); return l; }
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth; float m_aspect = -1;
        public float aspect { get { return m_aspect > 0 ? m_aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1; } set { m_aspect = value; } }
        public bool orthographic; public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0.02f); public int cullingMask = -1;
        public int pixelWidth => (int)pixelRect.width; public int pixelHeight => (int)pixelRect.height;
        public Rect rect = new Rect(0, 0, 1, 1); public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
        /// <summary>
        /// These matrices stay identity unless set, and the point conversions below ignore them;
        /// Unity derives them from the transform and the projection settings.
        /// </summary>
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox; public RenderTexture targetTexture; public Matrix4x4 projectionMatrix = Matrix4x4.identity, worldToCameraMatrix = Matrix4x4.identity, cameraToWorldMatrix = Matrix4x4.identity;
        Vector3 Pos => transform != null ? transform.position : Vector3.zero; Quaternion Rot => transform != null ? transform.rotation : Quaternion.identity;
        // Half the view's height at distance z.
        float Half(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.width > 0 ? (p.x - r.x) / r.width : 0, r.height > 0 ? (p.y - r.y) / r.height : 0, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 p) { float h = Half(p.z); return Pos + Rot * new Vector3((p.x * 2 - 1) * h * aspect, (p.y * 2 - 1) * h, p.z); }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 l = Quaternion.Inverse(Rot) * (p - Pos); float h = Half(l.z); return h == 0 ? new Vector3(0.5f, 0.5f, l.z) : new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); } public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
        public Ray ViewportPointToRay(Vector3 p) { p.z = nearClipPlane; Vector3 o = ViewportToWorldPoint(p); return new Ray(o, orthographic ? Rot * Vector3.forward : o - Pos); }
        public void Render() {}
    }
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Cursor { public static void SetCursor(Texture2D t, Vector2 h, CursorMode m) {} public static bool visible = true; }
    public enum CursorMode { Auto, ForceSoftware }
    public static class Profiler {
        public static void BeginSample(string n) {} public static void BeginSample(string n, Object o) {} public static void EndSample() {} public static bool enabled; public static string logFile = ""; public static bool enableBinaryLog;
        // Memory figures of this process.
        public static uint usedHeapSize => (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false));
        public static uint GetMonoHeapSize() { return (uint)Math.Min(uint.MaxValue, GC.GetGCMemoryInfo().HeapSizeBytes); } public static uint GetTotalAllocatedMemory() { return usedHeapSize; } public static uint GetTotalReservedMemory() { return GetMonoHeapSize(); }
        public static uint GetTotalUnusedReservedMemory() { return GetTotalReservedMemory() > usedHeapSize ? GetTotalReservedMemory() - usedHeapSize : 0; } public static uint GetMonoUsedSize() { return usedHeapSize; }
    }
}
