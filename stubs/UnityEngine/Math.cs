// Stand-in for the Unity engine, not the engine: the value types the scripts in src/ use.
using System;

namespace UnityEngine
{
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

        public static Vector3 back => new Vector3(0, 0, -1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        /// <summary>
        /// Any axis other than 0 or 1 gives z here, unlike Unity's indexer, which throws for an
        /// index outside 0 to 2.
        /// </summary>
        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 operator *(float d, Vector3 a) => a * d;

        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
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

        /// <summary>Turns Z onto forward with Y as up: a turn about Y, then a tilt about X. Zero gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0)
            {
                return identity;
            }
            float degrees = 180 / MathF.PI;
            float turn = MathF.Atan2(forward.x, forward.z) * degrees;
            float tilt = MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * degrees;
            return Euler(tilt, turn, 0);
        }

        /// <summary>Degrees about Z, then about X, then about Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            float half = MathF.PI / 360;
            return new Quaternion(0, MathF.Sin(y * half), 0, MathF.Cos(y * half))
                * new Quaternion(MathF.Sin(x * half), 0, 0, MathF.Cos(x * half))
                * new Quaternion(0, 0, MathF.Sin(z * half), MathF.Cos(z * half));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(axis, v);
            return v + q.w * t + Vector3.Cross(axis, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color yellow => new Color(1, 1, 0, 1);

        public static Color green => new Color(0, 1, 0, 1);
    }

    /// <summary>A field type only.</summary>
    public struct LayerMask
    {
    }

    /// <summary>
    /// Only these three keys exist here, unlike Unity's full KeyCode list, so a key command with
    /// any other key name fails to parse.
    /// </summary>
    public enum KeyCode
    {
        None,
        Tab,
        Space
    }
}
