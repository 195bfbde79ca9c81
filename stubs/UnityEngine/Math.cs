// Stand-in for the Unity engine's maths types, not Unity itself: only what the scripts in src/ call.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static float Distance(Vector2 a, Vector2 b) => ((Vector3)(a - b)).magnitude;
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    internal Quaternion normalized
    {
        get
        {
            float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return n == 0 ? identity : new Quaternion(x / n, y / n, z / n, w / n);
        }
    }

    internal Quaternion Inverse() => new Quaternion(-x, -y, -z, w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var p = q * new Quaternion(v.x, v.y, v.z, 0) * q.Inverse();
        return new Vector3(p.x, p.y, p.z);
    }
}

public static class Mathf
{
    // Halves go to the even number, as in Unity.
    public static float Round(float f) => (float)Math.Round(f);
    /// <summary>
    /// When min is above max this returns max, unlike Unity's Mathf.Clamp, which returns min for a
    /// value below min.
    /// </summary>
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 v;
            do v = new Vector3(Next(), Next(), Next());
            while (v.magnitude > 1);
            return v;
        }
    }

    static float Next() => (float)random.NextDouble() * 2 - 1;
}

public struct Color
{
    public float r, g, b, a;
    public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
}

public struct Color32
{
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static implicit operator Color(Color32 c) => new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
}
