// Stand-in for the Unity engine (UnityEngine): vectors, rotations and math helpers.
using System;
using static System.FormattableString;

namespace UnityEngine;

/// <summary>
/// Copies of Unity's vector, quaternion, Mathf, Rect, Color and Bounds value types so code can run
/// without the engine; Vector3.SmoothDamp reads Time.deltaTime, and Mathf's damping helpers go
/// through it on the x axis only.
/// </summary>
public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new Vector2(0, 0);
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public override bool Equals(object o) => o is Vector2 v && v == this;
    public override int GetHashCode() => (x, y).GetHashCode();
    public override string ToString() => Invariant($"({x:F1}, {y:F1})");
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public float sqrMagnitude => x * x + y * y + z * z;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    // Unity's critically damped spring on the whole vector.
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
        float deltaTime = Time.deltaTime;
        smoothTime = Mathf.Max(0.0001f, smoothTime);
        float omega = 2f / smoothTime, x = omega * deltaTime;
        float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
        Vector3 change = current - target, temp = (currentVelocity + omega * change) * deltaTime;
        currentVelocity = (currentVelocity - omega * temp) * exp;
        Vector3 output = target + (change + temp) * exp, a = target - current, b = output - target;
        if (a.x * b.x + a.y * b.y + a.z * b.z <= 0) return output;
        currentVelocity = zero;
        return target;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 9.99999944E-11f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && v == this;
    public override int GetHashCode() => (x, y, z).GetHashCode();
    public override string ToString() => Invariant($"({x:F1}, {y:F1}, {z:F1})");
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    // Unity's order: z, then x, then y.
    public static Quaternion Euler(float x, float y, float z)
    {
        float h = Mathf.Deg2Rad / 2;
        return new Quaternion(0, Mathf.Sin(y * h), 0, Mathf.Cos(y * h)) * new Quaternion(Mathf.Sin(x * h), 0, 0, Mathf.Cos(x * h))
            * new Quaternion(0, 0, Mathf.Sin(z * h), Mathf.Cos(z * h));
    }

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public Vector3 eulerAngles => new Vector3(Deg(Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1, 1))),
        Deg(Math.Atan2(2.0 * (w * y + x * z), 1 - 2.0 * (x * x + y * y))), Deg(Math.Atan2(2.0 * (w * z + x * y), 1 - 2.0 * (x * x + z * z))));

    static float Deg(double r)
    {
        float d = (float)(r * 180 / Math.PI) % 360;
        return d < 0 ? d + 360 : d;
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
}

public static class Mathf
{
    public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 57.29578f;
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Min(float a, float b) => Math.Min(a, b);
    public static float Abs(float f) => Math.Abs(f);
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0, 1);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

    // Vector3's formula on one axis.
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
    {
        var v = new Vector3(currentVelocity, 0);
        current = Vector3.SmoothDamp(new Vector3(current, 0), new Vector3(target, 0), ref v, smoothTime).x;
        currentVelocity = v.x;
        return current;
    }

    public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
    {
        // An exact half turn in either direction gives -180 here, so the damping heads to current
        // - 180, whereas Unity's DeltaAngle gives +180 and heads to current + 180.
        float d = ((target - current) % 360 + 540) % 360 - 180;
        return SmoothDamp(current, current + d, ref currentVelocity, smoothTime);
    }
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public bool Contains(Vector3 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Bounds
{
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
}
