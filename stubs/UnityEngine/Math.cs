// Stand-in for the Unity engine's math types: Vector2/3, Quaternion (kept as Euler angles), Matrix4x4,
// Mathf, Color, Bounds, Ray, Plane, with the members the game and the host call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0f) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        [Newtonsoft.Json.JsonIgnore] public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        [Newtonsoft.Json.JsonIgnore] public Vector3 normalized { get { float m = magnitude; return m > 1e-6f ? this / m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    /// <summary>A rotation, kept as its Euler angles in degrees; enough for the game's setting and reading.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        internal Vector3 euler;
        /// <summary>
        /// A quaternion built from four components reads back eulerAngles of zero, and one made by
        /// Euler keeps x, y, z and w at identity whatever the angles; Unity derives each form from
        /// the other.
        /// </summary>
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; euler = Vector3.zero; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        public Vector3 eulerAngles { get { return euler; } }
        public static Quaternion Euler(Vector3 angles)
        {
            Quaternion q = identity;
            q.euler = new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z));
            return q;
        }
        public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
    }

    public struct Matrix4x4
    {
        /// <summary>
        /// Copies of a matrix whose cells already exist share this one array, so a write through
        /// one copy shows in the other; Unity's Matrix4x4 holds its sixteen values in the struct
        /// itself.
        /// </summary>
        float[] m;
        float[] Cells { get { return m ?? (m = new float[16]); } }
        public float this[int index] { get { return Cells[index]; } set { Cells[index] = value; } }
        public float this[int row, int column] { get { return Cells[row + column * 4]; } set { Cells[row + column * 4] = value; } }

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            Matrix4x4 r = new Matrix4x4();
            r[0, 0] = 2f / (right - left); r[0, 3] = -(right + left) / (right - left);
            r[1, 1] = 2f / (top - bottom); r[1, 3] = -(top + bottom) / (top - bottom);
            r[2, 2] = -2f / (zFar - zNear); r[2, 3] = -(zFar + zNear) / (zFar - zNear);
            r[3, 3] = 1f;
            return r;
        }
        public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
        {
            Matrix4x4 r = new Matrix4x4();
            float f = 1f / (float)Math.Tan(fov * Math.PI / 360.0);
            r[0, 0] = f / aspect; r[1, 1] = f;
            r[2, 2] = (zFar + zNear) / (zNear - zFar); r[2, 3] = 2f * zFar * zNear / (zNear - zFar);
            r[3, 2] = -1f;
            return r;
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        /// <summary>
        /// Colours are compared exactly, component by component, where Unity compares them through
        /// Vector4 with a small tolerance.
        /// </summary>
        public static bool operator ==(Color p, Color q) { return p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a; }
        public static bool operator !=(Color p, Color q) { return !(p == q); }
        public override bool Equals(object o) { return o is Color c && this == c; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode(); }
        public override string ToString() { return string.Format("RGBA({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", r, g, b, a); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            normal = inNormal.normalized;
            distance = -Dot(normal, inPoint);
        }
        static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public bool Raycast(Ray ray, out float enter)
        {
            float denom = Dot(ray.direction, normal);
            float num = -Dot(ray.origin, normal) - distance;
            if (Math.Abs(denom) < 1e-6f) { enter = 0f; return false; }
            enter = num / denom;
            return enter > 0f;
        }
    }
}
