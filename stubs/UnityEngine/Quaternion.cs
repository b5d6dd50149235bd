// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Rotation quaternion. Vectors are rotated with the standard formula, so
    /// AngleAxis(90, up) * forward == right. Euler(x, y, z) rotates z degrees around forward,
    /// then x around right, then y around up (Unity's order).
    /// </summary>
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 eulerAngles
        {
            get => ToEuler(this);
            set => this = Euler(value);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            if (axis.sqrMagnitude < 1e-12f) return identity;
            axis = axis.normalized;
            double h = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>Rotation whose forward is <paramref name="forward"/> and whose up lies in the plane of <paramref name="upwards"/>.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            if (forward.sqrMagnitude < 1e-12f) return identity;
            Vector3 f = forward.normalized;
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, f);
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 f = fromDirection.normalized, t = toDirection.normalized;
            if (f.sqrMagnitude < 0.5f || t.sqrMagnitude < 0.5f) return identity;
            float d = Vector3.Dot(f, t);
            if (d >= 1f - 1e-6f) return identity;
            if (d <= -1f + 1e-6f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, f);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, f);
                return AngleAxis(180f, axis);
            }
            Vector3 c = Vector3.Cross(f, t);
            return Normalized(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n <= 0f) return identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            // Both rotations are normalized before the dot product in this stub, unlike Unity,
            // which uses the dot product of the values as given, so a non-unit quaternion can give
            // a different angle here than in Unity.
            float d = Math.Min(Math.Abs(Dot(Normalized(a), Normalized(b))), 1f);
            return d > 1f - 1e-6f ? 0f : (float)(Math.Acos(d) * 2.0 * Mathf.Rad2Deg);
        }

        /// <summary>Normalized linear interpolation along the shorter way; t is clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float s = Dot(a, b) < 0f ? -1f : 1f;
            return Normalized(new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t,
                a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t));
        }

        /// <summary>Spherical interpolation along the shorter way; t is clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            a = Normalized(a); b = Normalized(b);
            double d = Dot(a, b);
            if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
            if (d > 0.9995) return Lerp(a, b, t);
            double th = Math.Acos(d), sn = Math.Sin(th);
            float wa = (float)(Math.Sin((1 - t) * th) / sn), wb = (float)(Math.Sin(t * th) / sn);
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 0.999999f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

        public override bool Equals(object other) =>
            other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);

        internal static Quaternion Normalized(Quaternion q)
        {
            float n = (float)Math.Sqrt(Dot(q, q));
            return n < 1e-12f ? identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        // Rotation matrix columns r, u, f -> quaternion.
        static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            double m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            double tr = m00 + m11 + m22, s;
            if (tr > 0)
            {
                s = Math.Sqrt(tr + 1) * 2;
                return Normalized(new Quaternion((float)((m21 - m12) / s), (float)((m02 - m20) / s), (float)((m10 - m01) / s), (float)(0.25 * s)));
            }
            if (m00 > m11 && m00 > m22)
            {
                s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
                return Normalized(new Quaternion((float)(0.25 * s), (float)((m01 + m10) / s), (float)((m02 + m20) / s), (float)((m21 - m12) / s)));
            }
            if (m11 > m22)
            {
                s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
                return Normalized(new Quaternion((float)((m01 + m10) / s), (float)(0.25 * s), (float)((m12 + m21) / s), (float)((m02 - m20) / s)));
            }
            s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
            return Normalized(new Quaternion((float)((m02 + m20) / s), (float)((m12 + m21) / s), (float)(0.25 * s), (float)((m10 - m01) / s)));
        }

        // Inverse of Euler: M = Ry * Rx * Rz, so m12 = -sin(x), m02/m22 give y, m10/m11 give z.
        static Vector3 ToEuler(Quaternion q)
        {
            q = Normalized(q);
            double xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            double m00 = 1 - 2 * (yy + zz), m02 = 2 * (q.x * q.z + q.w * q.y);
            double m10 = 2 * (q.x * q.y + q.w * q.z), m11 = 1 - 2 * (xx + zz), m12 = 2 * (q.y * q.z - q.w * q.x);
            double m20 = 2 * (q.x * q.z - q.w * q.y), m22 = 1 - 2 * (xx + yy);
            double sx = Math.Max(-1.0, Math.Min(1.0, -m12));
            double ax = Math.Asin(sx), ay, az;
            if (Math.Abs(sx) < 0.9999999)
            {
                ay = Math.Atan2(m02, m22);
                az = Math.Atan2(m10, m11);
            }
            else
            {
                ay = Math.Atan2(-m20, m00);
                az = 0;
            }
            return new Vector3(Deg360(ax), Deg360(ay), Deg360(az));
        }

        static float Deg360(double rad)
        {
            double d = rad * Mathf.Rad2Deg % 360.0;
            if (d < 0) d += 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }
    }
}
