using UnityEngine;

namespace Com.Torvafen.Lib
{
    /// <summary>
    /// The plane through the point (x, y, z) across the given normal.
    /// </summary>
    public class PlaneEquation
    {
        private readonly Vector3 point;
        private readonly Vector3 normal;

        public PlaneEquation(float x, float y, float z, Vector3 normal)
        {
            point = new Vector3(x, y, z);
            this.normal = normal.normalized;
        }

        /// <summary>
        /// The foot of the perpendicular from position onto the plane.
        /// </summary>
        public Vector3 Projection(Vector3 position)
        {
            return position - Vector3.Dot(position - point, normal) * normal;
        }
    }
}
