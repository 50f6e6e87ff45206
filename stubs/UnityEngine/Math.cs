// A stand-in for the Unity engine, not Unity itself: vectors, rotations and math. Angles are in
// degrees; rotations turn about z, then x, then y.
using System;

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

    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => (float)Math.Sqrt(Dot(this, this));

    public static float Dot(Vector3 a, Vector3 b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    public override string ToString()
    {
        return $"({x:0.00}, {y:0.00}, {z:0.00})";
    }
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z)
    {
        return Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);
    }

    static Quaternion Turn(float axisX, float axisY, float axisZ, float angle)
    {
        float half = angle * Mathf.Deg2Rad / 2, sin = (float)Math.Sin(half);
        return new Quaternion(axisX * sin, axisY * sin, axisZ * sin, (float)Math.Cos(half));
    }

    public static Quaternion Inverse(Quaternion rotation)
    {
        return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
    }

    /// <summary>The angles that Euler takes back to this rotation, each in [0, 360).</summary>
    public Vector3 eulerAngles => new Vector3(
        Degrees(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
        Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

    static float Degrees(double radians)
    {
        // Rounded to four decimals in this stub, so an angle just under 360 comes back as 0, where
        // Unity can return 359.9999.
        return (float)((Math.Round(radians * 180 / Math.PI, 4) % 360 + 360) % 360);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        Vector3 axis = new Vector3(rotation.x, rotation.y, rotation.z);
        Vector3 twice = Cross(axis, point) * 2;
        return point + twice * rotation.w + Cross(axis, twice);
    }

    static Vector3 Cross(Vector3 a, Vector3 b)
    {
        return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }
}

public static class Mathf
{
    public const float Deg2Rad = (float)(Math.PI / 180);

    public static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static float LerpAngle(float a, float b, float t)
    {
        float delta = ((b - a) % 360 + 360) % 360;
        return a + (delta > 180 ? delta - 360 : delta) * Math.Clamp(t, 0, 1);
    }
}
