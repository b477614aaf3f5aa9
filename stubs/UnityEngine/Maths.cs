// Engine stand-in: plays the part of the game engine (Unity 4.x API) for the game's scripts.
// Area: maths and value types (vectors, quaternions, matrices, Mathf, Random, Rect, colours, bounds, rays, planes).
using System;
namespace UnityEngine
{
    public struct Vector2 {
        public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0); public static Vector2 one => new Vector2(1, 1); public static Vector2 up => new Vector2(0, 1); public static Vector2 right => new Vector2(1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y); public float sqrMagnitude => x * x + y * y;
        public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : throw new IndexOutOfRangeException(); } set { if (i == 0) x = value; else if (i == 1) y = value; else throw new IndexOutOfRangeException(); } }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; } public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        public static float Angle(Vector2 a, Vector2 b) { return Mathf.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg; }
        public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
        public void Normalize() { float m = magnitude; if (m > 1e-5f) this /= m; else this = zero; } public void Set(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); } public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); } public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); } public static Vector2 operator *(float d, Vector2 a) { return a * d; } public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; } public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); } public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override bool Equals(object o) { return o is Vector2 v && x.Equals(v.x) && y.Equals(v.y); } public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }
    public struct Vector3 {
        public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0; }
        public static Vector3 zero => new Vector3(0, 0, 0); public static Vector3 one => new Vector3(1, 1, 1); public static Vector3 up => new Vector3(0, 1, 0); public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0); public static Vector3 right => new Vector3(1, 0, 0); public static Vector3 forward => new Vector3(0, 0, 1); public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z); public float sqrMagnitude => x * x + y * y + z * z; public Vector3 normalized => Normalize(this);
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : i == 2 ? z : throw new IndexOutOfRangeException(); } set { if (i == 0) x = value; else if (i == 1) y = value; else if (i == 2) z = value; else throw new IndexOutOfRangeException(); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; } public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t); float la = a.magnitude, lb = b.magnitude; if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
            float ang = Angle(a, b) * Mathf.Deg2Rad, len = la + (lb - la) * t; if (ang < 1e-6f) return Lerp(a, b, t);
            Vector3 ua = a / la, ub = b / lb; Vector3 d = (ub * Mathf.Sin(ang * t) + ua * Mathf.Sin(ang * (1 - t))) / Mathf.Sin(ang); return d.normalized * len;
        }
        public static Vector3 MoveTowards(Vector3 a, Vector3 b, float t) { Vector3 d = b - a; float m = d.magnitude; return (m <= t || m == 0) ? b : a + d / m * t; }
        public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Angle(Vector3 a, Vector3 b) { return Mathf.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg; }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z)); } public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z)); }
        public static Vector3 Project(Vector3 a, Vector3 b) { float d = Dot(b, b); return d < Mathf.Epsilon ? zero : b * (Dot(a, b) / d); }
        public static Vector3 ClampMagnitude(Vector3 a, float m) { return a.sqrMagnitude > m * m ? a.normalized * m : a; }
        public void Normalize() { this = Normalize(this); } public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } public void Scale(Vector3 s) { x *= s.x; y *= s.y; z *= s.z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); } public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); } public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); } public static Vector3 operator *(float d, Vector3 a) { return a * d; } public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; } public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z); } public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }
    public struct Vector4 {
        public float x, y, z, w; public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Vector4 zero => new Vector4(0, 0, 0, 0); public static Vector4 one => new Vector4(1, 1, 1, 1);
        public static implicit operator Vector4(Vector3 v) { return new Vector4(v.x, v.y, v.z, 0); } public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); } public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0, 0); }
    }
    public struct Quaternion {
        public float x, y, z, w; public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        // Euler angles in degrees, applied z, then x, then y (the engine's order).
        public Vector3 eulerAngles {
            get {
                float sx = 2 * (w * x - y * z); sx = Mathf.Clamp(sx, -1f, 1f);
                float ex = Mathf.Asin(sx), ey, ez;
                if (Mathf.Abs(sx) < 0.99999f) { ey = Mathf.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)); ez = Mathf.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)); }
                else { ey = Mathf.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)); ez = 0; }
                return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
            }
            set { this = Euler(value); }
        }
        public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
        public static Quaternion Euler(Vector3 v) { return Euler(v.x, v.y, v.z); }
        public static Quaternion AngleAxis(float a, Vector3 axis) { Vector3 n = axis.normalized; float h = a * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h); return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h)); }
        public static Quaternion LookRotation(Vector3 f) { return LookRotation(f, Vector3.up); }
        public static Quaternion LookRotation(Vector3 f, Vector3 u) {
            // A zero forward vector returns identity here with nothing logged; Unity also returns
            // identity in that case but logs a message as well.
            Vector3 fz = f.normalized; if (fz == Vector3.zero) return identity;
            Vector3 rx = Vector3.Cross(u, fz).normalized; if (rx == Vector3.zero) return FromToRotation(Vector3.forward, fz);
            Vector3 uy = Vector3.Cross(fz, rx);
            return FromMatrix(rx.x, uy.x, fz.x, rx.y, uy.y, fz.y, rx.z, uy.z, fz.z);
        }
        static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22) {
            float t = m00 + m11 + m22; Quaternion q;
            if (t > 0) { float s = Mathf.Sqrt(t + 1) * 2; q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
            else if (m00 > m11 && m00 > m22) { float s = Mathf.Sqrt(1 + m00 - m11 - m22) * 2; q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
            else if (m11 > m22) { float s = Mathf.Sqrt(1 + m11 - m00 - m22) * 2; q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
            else { float s = Mathf.Sqrt(1 + m22 - m00 - m11) * 2; q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s); }
            return q;
        }
        /// <summary>
        /// This is private in this stub, while Unity exposes Quaternion.Dot as a public static
        /// method, so game scripts cannot call it here.
        /// </summary>
        static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
        static Quaternion Norm(Quaternion q) { float m = Mathf.Sqrt(Dot(q, q)); return m < 1e-6f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m); }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp01(t); float d = Dot(a, b); if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (d > 0.9995f) return Lerp(a, b, t);
            float th = Mathf.Acos(d), sa = Mathf.Sin((1 - t) * th) / Mathf.Sin(th), sb = Mathf.Sin(t * th) / Mathf.Sin(th);
            return new Quaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
        }
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp01(t); if (Dot(a, b) < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            return Norm(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }
        public static Quaternion Inverse(Quaternion a) { float n = Dot(a, a); return n < 1e-12f ? a : new Quaternion(-a.x / n, -a.y / n, -a.z / n, a.w / n); }
        public static Quaternion FromToRotation(Vector3 a, Vector3 b) {
            Vector3 na = a.normalized, nb = b.normalized; float d = Vector3.Dot(na, nb);
            if (d > 0.999999f) return identity;
            if (d < -0.999999f) { Vector3 ax = Vector3.Cross(Vector3.right, na); if (ax.sqrMagnitude < 1e-6f) ax = Vector3.Cross(Vector3.up, na); return AngleAxis(180, ax); }
            Vector3 c = Vector3.Cross(na, nb); return Norm(new Quaternion(c.x, c.y, c.z, 1 + d));
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z, a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Vector3 u = new Vector3(q.x, q.y, q.z); Vector3 t = 2f * Vector3.Cross(u, v); return v + q.w * t + Vector3.Cross(u, t);
        }
    }
    public struct Matrix4x4 {
        float[] m; // row-major 4x4; null is the zero matrix (as new Matrix4x4() is)
        static float[] Id() { return new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 }; }
        public static Matrix4x4 identity => new Matrix4x4 { m = Id() };
        // Copied on write, so that a copy of the struct keeps its own values.
        public float this[int r, int c] { get { return m == null ? 0 : m[r * 4 + c]; } set { m = m == null ? new float[16] : (float[])m.Clone(); m[r * 4 + c] = value; } }
        public Vector3 MultiplyPoint(Vector3 v) {
            float w = this[3, 0] * v.x + this[3, 1] * v.y + this[3, 2] * v.z + this[3, 3]; Vector3 p = MultiplyPoint3x4(v);
            // When the fourth-row product w is 0, this stub returns the point undivided. Unity
            // always divides by w, so there such a point comes out with infinite or NaN
            // components. A w of 1 gives the same result in both.
            return w == 0 || w == 1 ? p : p / w;
        }
        public Vector3 MultiplyPoint3x4(Vector3 v) { return MultiplyVector(v) + new Vector3(this[0, 3], this[1, 3], this[2, 3]); }
        public Vector3 MultiplyVector(Vector3 v) { return new Vector3(this[0, 0] * v.x + this[0, 1] * v.y + this[0, 2] * v.z, this[1, 0] * v.x + this[1, 1] * v.y + this[1, 2] * v.z, this[2, 0] * v.x + this[2, 1] * v.y + this[2, 2] * v.z); }
        public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) {
            float[] r = Id(); Vector3 cx = q * new Vector3(s.x, 0, 0), cy = q * new Vector3(0, s.y, 0), cz = q * new Vector3(0, 0, s.z);
            for (int i = 0; i < 3; i++) { r[i * 4] = cx[i]; r[i * 4 + 1] = cy[i]; r[i * 4 + 2] = cz[i]; r[i * 4 + 3] = p[i]; }
            return new Matrix4x4 { m = r };
        }
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) {
            float[] r = new float[16];
            for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) { float s = 0; for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j]; r[i * 4 + j] = s; }
            return new Matrix4x4 { m = r };
        }
        // General inverse by Gauss-Jordan elimination; a singular matrix gives the zero matrix, as the engine does.
        public Matrix4x4 inverse { get {
            float[] a = new float[16], r = Id(); for (int i = 0; i < 16; i++) a[i] = this[i / 4, i % 4];
            for (int c = 0; c < 4; c++) {
                int p = c; for (int i = c + 1; i < 4; i++) if (Math.Abs(a[i * 4 + c]) > Math.Abs(a[p * 4 + c])) p = i;
                if (Math.Abs(a[p * 4 + c]) < 1e-12f) return new Matrix4x4 { m = new float[16] };
                for (int j = 0; j < 4; j++) { (a[c * 4 + j], a[p * 4 + j]) = (a[p * 4 + j], a[c * 4 + j]); (r[c * 4 + j], r[p * 4 + j]) = (r[p * 4 + j], r[c * 4 + j]); }
                float d = a[c * 4 + c]; for (int j = 0; j < 4; j++) { a[c * 4 + j] /= d; r[c * 4 + j] /= d; }
                for (int i = 0; i < 4; i++) if (i != c) { float f = a[i * 4 + c]; for (int j = 0; j < 4; j++) { a[i * 4 + j] -= f * a[c * 4 + j]; r[i * 4 + j] -= f * r[c * 4 + j]; } }
            }
            return new Matrix4x4 { m = r };
        } }
    }
    public struct Color {
        public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1; }
        public static Color white => new Color(1, 1, 1); public static Color black => new Color(0, 0, 0); public static Color red => new Color(1, 0, 0); public static Color green => new Color(0, 1, 0); public static Color blue => new Color(0, 0, 1);
        public static Color yellow => new Color(1, 0.921568632f, 0.0156862754f); public static Color cyan => new Color(0, 1, 1); public static Color magenta => new Color(1, 0, 1); public static Color gray => new Color(0.5f, 0.5f, 0.5f); public static Color grey => gray; public static Color clear => new Color(0, 0, 0, 0);
        public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
        public Color gamma => new Color(Mathf.Pow(r, 1 / 2.2f), Mathf.Pow(g, 1 / 2.2f), Mathf.Pow(b, 1 / 2.2f), a); public Color linear => new Color(Mathf.Pow(r, 2.2f), Mathf.Pow(g, 2.2f), Mathf.Pow(b, 2.2f), a);
        public float this[int i] { get { return i == 0 ? r : i == 1 ? g : i == 2 ? b : i == 3 ? a : throw new IndexOutOfRangeException(); } set { if (i == 0) r = value; else if (i == 1) g = value; else if (i == 2) b = value; else if (i == 3) a = value; else throw new IndexOutOfRangeException(); } }
        public static Color Lerp(Color a, Color b, float t) { t = Mathf.Clamp01(t); return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
        public static Color operator +(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); } public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
        public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); } public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); } public static Color operator *(float b, Color a) { return a * b; } public static Color operator /(Color a, float b) { return new Color(a.r / b, a.g / b, a.b / b, a.a / b); }
        public static bool operator ==(Color a, Color b) { Color d = a - b; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 9.99999944E-11f; } public static bool operator !=(Color a, Color b) { return !(a == b); }
        public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); } public static implicit operator Color(Vector4 c) { return new Color(c.x, c.y, c.z, c.w); }
        public override bool Equals(object o) { return o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a); } public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }
    public struct Color32 {
        public byte r, g, b, a; public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        // Clamped to [0,1] before scaling: out-of-range colours saturate.
        public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
        static byte B(float f) { return (byte)(Mathf.Clamp01(f) * 255f); }
        public static Color32 Lerp(Color32 a, Color32 b, float t) { t = Mathf.Clamp01(t); return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t)); }
    }
    public struct Rect {
        public float x, y, width, height;
        public float xMin { get { return x; } set { float m = xMax; x = value; width = m - x; } } public float xMax { get { return x + width; } set { width = value - x; } }
        public float yMin { get { return y; } set { float m = yMax; y = value; height = m - y; } } public float yMax { get { return y + height; } set { height = value - y; } }
        public float left => x; public float right => x + width; public float top => y; public float bottom => y + height;
        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } set { x = value.x - width / 2f; y = value.y - height / 2f; } }
        public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } } public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
        public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } } public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }
        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
        public Rect(Rect r) : this(r.x, r.y, r.width, r.height) {}
        public Rect(Vector2 p, Vector2 s) : this(p.x, p.y, s.x, s.y) {}
        public bool Contains(Vector2 p) { return p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax; } public bool Contains(Vector3 p) { return Contains((Vector2)p); }
        public bool Overlaps(Rect r) { return r.xMax > xMin && r.xMin < xMax && r.yMax > yMin && r.yMin < yMax; }
        public static Rect MinMaxRect(float a, float b, float c, float d) { return new Rect(a, b, c - a, d - b); }
        public void Set(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; } public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object o) { return o is Rect r && this == r; } public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
    }
    public class RectOffset {
        public RectOffset() {} public RectOffset(int l, int r, int t, int b) { left = l; right = r; top = t; bottom = b; }
        public int left, right, top, bottom; public int horizontal => left + right; public int vertical => top + bottom;
        public Rect Add(Rect r) { return new Rect(r.x - left, r.y - top, r.width + horizontal, r.height + vertical); } public Rect Remove(Rect r) { return new Rect(r.x + left, r.y + top, r.width - horizontal, r.height - vertical); }
    }
    public struct Bounds {
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 center, size;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } } public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } } public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }
        public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); } public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
        public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
        public bool Intersects(Bounds b) { Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max; return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z; }
        public void Expand(float f) { size += new Vector3(f, f, f); } public void Expand(Vector3 f) { size += f; }
        public void SetMinMax(Vector3 a, Vector3 b) { size = b - a; center = a + size * 0.5f; }
        public bool IntersectRay(Ray r) { return IntersectRay(r, out float _); }
        // dist: how far along the ray it enters the box (0 from inside).
        public bool IntersectRay(Ray r, out float dist) {
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity; Vector3 a = min, b = max; dist = 0;
            for (int i = 0; i < 3; i++) {
                float o = r.origin[i], d = r.direction[i];
                if (Mathf.Abs(d) < 1e-9f) { if (o < a[i] || o > b[i]) return false; continue; }
                float u = (a[i] - o) / d, v = (b[i] - o) / d; if (u > v) (u, v) = (v, u);
                t0 = Mathf.Max(t0, u); t1 = Mathf.Min(t1, v); if (t0 > t1) return false;
            }
            dist = Mathf.Max(t0, 0); return t1 >= 0;
        }
    }
    public struct Ray { public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; } public Vector3 origin, direction; public Vector3 GetPoint(float d) { return origin + direction * d; } }
    public struct RaycastHit { public Vector3 point, normal; public float distance; public Collider collider; public Transform transform; public Rigidbody rigidbody; public Vector2 textureCoord; public int triangleIndex; }
    public struct Plane {
        public Plane(Vector3 n, Vector3 p) { normal = n.normalized; distance = -Vector3.Dot(normal, p); }
        public Vector3 normal; public float distance;
        public bool Raycast(Ray r, out float d) {
            float a = Vector3.Dot(r.direction, normal), b = -Vector3.Dot(r.origin, normal) - distance;
            if (Mathf.Approximately(a, 0f)) { d = 0; return false; }
            d = b / a; return d > 0;
        }
    }
    public static class Mathf {
        public const float PI = (float)Math.PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity, Deg2Rad = PI * 2f / 360f, Rad2Deg = 1f / Deg2Rad, Epsilon = float.Epsilon;
        public static float Abs(float f) { return Math.Abs(f); } public static int Abs(int f) { return Math.Abs(f); }
        public static float Clamp(float v, float a, float b) { return v < a ? a : v > b ? b : v; } public static int Clamp(int v, int a, int b) { return v < a ? a : v > b ? b : v; } public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
        public static float Max(float a, float b) { return a > b ? a : b; } public static float Max(params float[] v) { float m = v.Length == 0 ? 0 : v[0]; foreach (float f in v) if (f > m) m = f; return m; } public static int Max(int a, int b) { return a > b ? a : b; } public static int Max(params int[] v) { int m = v.Length == 0 ? 0 : v[0]; foreach (int f in v) if (f > m) m = f; return m; }
        public static float Min(float a, float b) { return a < b ? a : b; } public static float Min(params float[] v) { float m = v.Length == 0 ? 0 : v[0]; foreach (float f in v) if (f < m) m = f; return m; } public static int Min(int a, int b) { return a < b ? a : b; } public static int Min(params int[] v) { int m = v.Length == 0 ? 0 : v[0]; foreach (int f in v) if (f < m) m = f; return m; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpAngle(float a, float b, float t) { float d = Repeat(b - a, 360f); if (d > 180f) d -= 360f; return a + d * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) { return a != b ? Clamp01((v - a) / (b - a)) : 0f; }
        public static float SmoothStep(float a, float b, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return b * t + a * (1f - t); }
        public static float MoveTowards(float a, float b, float d) { return Abs(b - a) <= d ? b : a + Sign(b - a) * d; }
        public static float Sin(float f) { return (float)Math.Sin(f); } public static float Cos(float f) { return (float)Math.Cos(f); } public static float Tan(float f) { return (float)Math.Tan(f); } public static float Asin(float f) { return (float)Math.Asin(f); } public static float Acos(float f) { return (float)Math.Acos(f); } public static float Atan(float f) { return (float)Math.Atan(f); } public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); } public static float Pow(float f, float p) { return (float)Math.Pow(f, p); } public static float Exp(float f) { return (float)Math.Exp(f); } public static float Log(float f) { return (float)Math.Log(f); } public static float Log(float f, float b) { return (float)Math.Log(f, b); } public static float Log10(float f) { return (float)Math.Log10(f); }
        // Round and RoundToInt round half to even, as the engine does.
        public static float Floor(float f) { return (float)Math.Floor(f); } public static float Ceil(float f) { return (float)Math.Ceiling(f); } public static float Round(float f) { return (float)Math.Round(f); } public static int FloorToInt(float f) { return (int)Math.Floor(f); } public static int CeilToInt(float f) { return (int)Math.Ceiling(f); } public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static bool Approximately(float a, float b) { return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f); }
        public static float Repeat(float t, float l) { return Clamp(t - Floor(t / l) * l, 0f, l); } public static float PingPong(float t, float l) { t = Repeat(t, l * 2f); return l - Abs(t - l); }
        public static bool IsPowerOfTwo(int v) { return v > 0 && (v & (v - 1)) == 0; }
        public static int NextPowerOfTwo(int v) { int p = 1; while (p < v) p <<= 1; return v <= 0 ? 0 : p; }
        public static int ClosestPowerOfTwo(int v) { int n = NextPowerOfTwo(v), l = n >> 1; return v <= 0 ? 0 : (n - v <= v - l ? n : l); }
    }
    // Seedable: setting seed restarts the sequence, so a test can repeat a fight.
    public static class Random {
        static System.Random s_rng = new System.Random(); static int s_seed;
        /// <summary>
        /// Setting the seed gives a repeatable sequence, but the numbers come from System.Random
        /// rather than Unity's own generator, so a given seed yields different values from the ones
        /// the same seed gives in Unity.
        /// </summary>
        public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }
        public static float value => (float)(s_rng.Next(0, 16777217) / 16777216.0); // 0 and 1 both included
        public static float Range(float a, float b) { return a + (b - a) * value; }
        public static int Range(int a, int b) { return a < b ? s_rng.Next(a, b) : a > b ? b + 1 + s_rng.Next(a - b) : a; } // max excluded
        public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
        public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1e-6f); return v.normalized; } }
        public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
