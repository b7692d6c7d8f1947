// Stand-in for Unity's UnityEngine.Quaternion (no engine here): a rotation struct with public x, y, z, w fields; Euler angles in degrees applied Z, then X, then Y.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        // Rotates the point: v + 2w(q x v) + 2 q x (q x v), q the vector part.
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(
                v.x + q.w * tx + (q.y * tz - q.z * ty),
                v.y + q.w * ty + (q.z * tx - q.x * tz),
                v.z + q.w * tz + (q.x * ty - q.y * tx));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double half = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion qx = AngleAxis(x, Vector3.right);
            Quaternion qy = AngleAxis(y, Vector3.up);
            Quaternion qz = AngleAxis(z, Vector3.forward);
            return qy * qx * qz;
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        // The rotation taking Vector3.forward to forward, with its up as close to upwards as possible.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward gives identity here without a message, while Unity also returns
            // identity but logs that the look rotation viewing vector is zero.
            if (f == Vector3.zero)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(upwards, f);
            if (r.sqrMagnitude < 1e-10f)
            {
                // forward parallel to upwards: any right perpendicular to forward will do
                r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f);
            }
            r = r.normalized;
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // Quaternion of the rotation matrix whose columns are r, u, f.
        static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            double m00 = r.x, m10 = r.y, m20 = r.z;
            double m01 = u.x, m11 = u.y, m21 = u.z;
            double m02 = f.x, m12 = f.y, m22 = f.z;
            double trace = m00 + m11 + m22;
            double s;
            if (trace > 0)
            {
                s = Math.Sqrt(trace + 1.0) * 2.0;
                return new Quaternion((float)((m21 - m12) / s), (float)((m02 - m20) / s), (float)((m10 - m01) / s), (float)(s / 4.0));
            }
            if (m00 > m11 && m00 > m22)
            {
                s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                return new Quaternion((float)(s / 4.0), (float)((m01 + m10) / s), (float)((m02 + m20) / s), (float)((m21 - m12) / s));
            }
            if (m11 > m22)
            {
                s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                return new Quaternion((float)((m01 + m10) / s), (float)(s / 4.0), (float)((m12 + m21) / s), (float)((m02 - m20) / s));
            }
            s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
            return new Quaternion((float)((m02 + m20) / s), (float)((m12 + m21) / s), (float)(s / 4.0), (float)((m10 - m01) / s));
        }

        // Angles in degrees, each in [0, 360), such that Euler(eulerAngles) is this rotation.
        public Vector3 eulerAngles
        {
            get
            {
                double qx = x, qy = y, qz = z, qw = w;
                double m00 = 1 - 2 * (qy * qy + qz * qz);
                double m02 = 2 * (qx * qz + qw * qy);
                double m10 = 2 * (qx * qy + qw * qz);
                double m11 = 1 - 2 * (qx * qx + qz * qz);
                double m12 = 2 * (qy * qz - qw * qx);
                double m20 = 2 * (qx * qz - qw * qy);
                double m22 = 1 - 2 * (qx * qx + qy * qy);
                // R = Ry * Rx * Rz: m12 = -sin(x); away from the poles m02/m22 give y and m10/m11 give z.
                double ax = Math.Asin(Math.Clamp(-m12, -1.0, 1.0));
                double ay, az;
                if (Math.Abs(m12) < 0.999999)
                {
                    ay = Math.Atan2(m02, m22);
                    az = Math.Atan2(m10, m11);
                }
                else
                {
                    ay = Math.Atan2(-m20, m00);
                    az = 0;
                }
                return new Vector3(Degrees360(ax), Degrees360(ay), Degrees360(az));
            }
        }

        static float Degrees360(double radians)
        {
            double d = radians * 180.0 / Math.PI;
            d -= Math.Floor(d / 360.0) * 360.0;
            float f = (float)d;
            return f >= 360f ? 0f : f;
        }
    }
}
