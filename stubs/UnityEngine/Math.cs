// Stand-in for the Unity engine: its vector, rotation and colour values, with the math done for real.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Unity's vector, rotation and colour values, computed through System.Numerics: Vector3
    /// converts implicitly, and Quaternion wraps a Numerics quaternion and reads Euler angles back
    /// from its turned axes.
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

        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // As in Unity, two vectors closer than 1e-5 are equal.
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a, b);

        // Two decimals, and no minus sign on what rounds to zero.
        public override string ToString() => $"({Round(x)}, {Round(y)}, {Round(z)})";

        static string Round(float value) => (Math.Round(value, 2) + 0.0).ToString("F2", CultureInfo.InvariantCulture);

        public static implicit operator Numerics.Vector3(Vector3 v) => new Numerics.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        const float Radians = MathF.PI / 180;
        Numerics.Quaternion q;

        public static Quaternion identity => new Quaternion { q = Numerics.Quaternion.Identity };

        // Turns about Z, then X, then Y.
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion { q = Numerics.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians) };

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion { q = Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis), angle * Radians) };

        // a * b turns by b first, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
        public static Vector3 operator *(Quaternion a, Vector3 v) => Numerics.Vector3.Transform(v, a.q);

        // The Euler angles in degrees from 0 to 360, read off the turned axes.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 right = this * new Vector3(1, 0, 0), up = this * new Vector3(0, 1, 0), forward = this * Vector3.forward;
                double x = Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)), y, z = 0;
                if (Math.Abs(forward.y) < 0.9999f)
                {
                    y = Math.Atan2(forward.x, forward.z);
                    z = Math.Atan2(right.y, up.y);
                }
                else
                {
                    y = Math.Atan2(-right.z, right.x);
                }
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
        }

        static float Degrees(double angle) => (float)((angle / Radians % 360 + 360) % 360);
    }

    public struct Color
    {
        /// <summary>
        /// Unlike Unity's Color, there is no alpha and no == operator; Equals compares the three
        /// floats exactly.
        /// </summary>
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color blue => new Color(0, 0, 1);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }
}
