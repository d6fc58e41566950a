// Stands in for the Unity engine: its vectors, rotations, colours and float helpers; the rotation
// math is handed to System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// No == is declared, so vectors compare only through Equals, and exactly; Unity's Vector3 also
    /// has an == that treats nearly equal vectors as equal.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { return magnitude > 0 ? this / magnitude : this; } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return a + -b; }
        public static Vector3 operator -(Vector3 a) { return a * -1; }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return a * (1 / d); }
        public static implicit operator N.Vector3(Vector3 v) { return new N.Vector3(v.x, v.y, v.z); }
        public static implicit operator Vector3(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    /// <summary>
    /// Like Vector3, this has no ==; Unity's Quaternion == treats rotations whose dot product is
    /// very near 1 as equal.
    /// </summary>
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

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        // Unity turns about z, then x, then y, as yaw, pitch and roll do.
        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = (float)Math.PI / 180;
            return N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return N.Quaternion.Multiply(a, b); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { return N.Vector3.Transform(v, q); }
        public static implicit operator N.Quaternion(Quaternion q) { return new N.Quaternion(q.x, q.y, q.z, q.w); }
        public static implicit operator Quaternion(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color red { get { return new Color { r = 1, a = 1 }; } }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public static float Abs(float f) { return Math.Abs(f); }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }
    }
}
