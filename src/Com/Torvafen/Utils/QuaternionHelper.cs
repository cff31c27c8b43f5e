using System;
using UnityEngine;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// Rotation helpers for the skeleton data, which keeps rotations as Euler angles in degrees in
    /// the engine's order (Quaternion.Euler: z, then x, then y).
    /// </summary>
    public static class QuaternionHelper
    {
        /// <summary>
        /// The Euler angles that Quaternion.Euler turns back into q, each in -180..180 degrees.
        /// </summary>
        public static Vector3 Quaternion2Euler(Quaternion q)
        {
            double norm = Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            double x = q.x / norm, y = q.y / norm, z = q.z / norm, w = q.w / norm;
            // Quaternion.Euler builds Ry * Rx * Rz; its matrix gives sin(pitch) = -m12.
            double sinPitch = 2.0 * (w * x - y * z);
            double pitch, yaw, roll;
            if (Math.Abs(sinPitch) >= 0.999999)
            {
                // Gimbal lock: the y and z turns share one axis, so all of it goes to y.
                pitch = Math.Sign(sinPitch) * Math.PI / 2.0;
                yaw = Math.Atan2(2.0 * (w * y - x * z), 1.0 - 2.0 * (y * y + z * z));
                roll = 0.0;
            }
            else
            {
                pitch = Math.Asin(sinPitch);
                yaw = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
                roll = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
            }
            const double toDegrees = 180.0 / Math.PI;
            return new Vector3((float)(pitch * toDegrees), (float)(yaw * toDegrees), (float)(roll * toDegrees));
        }

        /// <summary>
        /// The rotation of a relative to b: b * result = a.
        /// </summary>
        public static Quaternion Difference(Quaternion a, Quaternion b)
        {
            return Quaternion.Inverse(b) * a;
        }

        /// <summary>
        /// The rotation of a child with local Euler angles local under a parent rotated by parent
        /// (both Euler angles).
        /// </summary>
        public static Quaternion Cross(Vector3 local, Vector3 parent)
        {
            return Quaternion.Euler(parent) * Quaternion.Euler(local);
        }
    }
}
