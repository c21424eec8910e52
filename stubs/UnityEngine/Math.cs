// Stand-in for Unity's UnityEngine maths types (written for this project; not Unity's code).
using System;
using System.Globalization;

#pragma warning disable CS0660, CS0661

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float sqrMagnitude => this.x * this.x + this.y * this.y + this.z * this.z;
    public float magnitude => MathF.Sqrt(this.sqrMagnitude);
    public Vector3 normalized => this.magnitude > 1e-5f ? this / this.magnitude : Vector3.zero;
    public void Normalize() => this = this.normalized;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", this.x, this.y, this.z);
}

public struct Quaternion
{
    private const float Deg = 180f / MathF.PI;
    public float x, y, z, w;
    public static Quaternion identity => new Quaternion { w = 1 };

    public Vector3 eulerAngles => Quaternion.Wrap(new Vector3(
        MathF.Asin(Math.Clamp(2 * (this.w * this.x - this.y * this.z), -1f, 1f)),
        MathF.Atan2(2 * (this.x * this.z + this.w * this.y), 1 - 2 * (this.x * this.x + this.y * this.y)),
        MathF.Atan2(2 * (this.x * this.y + this.w * this.z), 1 - 2 * (this.x * this.x + this.z * this.z))) * Quaternion.Deg);

    public static Quaternion Euler(Vector3 euler) => Quaternion.Euler(euler.x, euler.y, euler.z);

    public static Quaternion Euler(float x, float y, float z)
    {
        float hx = x / Quaternion.Deg / 2, hy = y / Quaternion.Deg / 2, hz = z / Quaternion.Deg / 2;
        return new Quaternion { y = MathF.Sin(hy), w = MathF.Cos(hy) } * new Quaternion { x = MathF.Sin(hx), w = MathF.Cos(hx) } * new Quaternion { z = MathF.Sin(hz), w = MathF.Cos(hz) };
    }

    public static Quaternion LookRotation(Vector3 forward)
    {
        Vector3 f = forward.normalized;
        return f.sqrMagnitude == 0 ? Quaternion.identity : Quaternion.Euler(-MathF.Asin(Math.Clamp(f.y, -1f, 1f)) * Quaternion.Deg, MathF.Atan2(f.x, f.z) * Quaternion.Deg, 0);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
    {
        x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
    };

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        return 2 * Vector3.Dot(u, v) * u + (q.w * q.w - u.sqrMagnitude) * v + 2 * q.w * Vector3.Cross(u, v);
    }

    private static Vector3 Wrap(Vector3 d) => new Vector3((d.x % 360 + 360) % 360, (d.y % 360 + 360) % 360, (d.z % 360 + 360) % 360);
}

public unsafe struct Matrix4x4
{
    private fixed float m[16];
    public static Matrix4x4 identity => Matrix4x4.Rows(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0);
    public static Matrix4x4 Translate(Vector3 v) => Matrix4x4.Rows(1, 0, 0, v.x, 0, 1, 0, v.y, 0, 0, 1, v.z);

    public static Matrix4x4 Rotate(Quaternion q)
    {
        Vector3 a = q * new Vector3(1, 0, 0), b = q * Vector3.up, c = q * Vector3.forward;
        return Matrix4x4.Rows(a.x, b.x, c.x, 0, a.y, b.y, c.y, 0, a.z, b.z, c.z, 0);
    }

    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
    {
        var r = new Matrix4x4();
        for (int i = 0; i < 64; i++)
            r.m[i / 4] += a.m[i / 16 * 4 + i % 4] * b.m[i % 4 * 4 + i / 4 % 4];
        return r;
    }

    public Vector3 MultiplyPoint(Vector3 point)
    {
        float* p = stackalloc float[] { point.x, point.y, point.z, 1 }, o = stackalloc float[4];
        for (int i = 0; i < 16; i++)
            o[i / 4] += this.m[i] * p[i % 4];
        return new Vector3(o[0], o[1], o[2]) / o[3];
    }

    private static Matrix4x4 Rows(params float[] top)
    {
        var r = new Matrix4x4();
        for (int i = 0; i < 12; i++)
            r.m[i] = top[i];
        r.m[15] = 1;
        return r;
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color black => new Color(0, 0, 0);
    public static Color red => new Color(1, 0, 0);
    public static Color gold => new Color(1, 0.84f, 0);
    /// <summary>
    /// Compares each channel exactly, unlike Unity, which converts both colors to Vector4 and
    /// treats them as equal when their difference is tiny.
    /// </summary>
    public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
    public static bool operator !=(Color p, Color q) => !(p == q);
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
}

public struct Ray
{
    public Ray(Vector3 origin, Vector3 direction)
    {
        this.origin = origin;
        this.direction = direction.normalized;
    }

    public Vector3 origin { get; }
    public Vector3 direction { get; }
}

public struct RaycastHit
{
    public Vector3 point { get; internal set; }
    public float distance { get; internal set; }
    public Collider collider { get; internal set; }
    public Transform transform => this.collider?.transform;
}
