using System.Collections.Generic;
using UnityEngine;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// A growing list of vectors read back median-filtered, component by component, over the
    /// window of FloatSmoothArray.
    /// </summary>
    public class Vector3SmoothArray
    {
        private readonly List<float> xs = new List<float>();
        private readonly List<float> ys = new List<float>();
        private readonly List<float> zs = new List<float>();

        public void append(Vector3 value)
        {
            xs.Add(value.x);
            ys.Add(value.y);
            zs.Add(value.z);
        }

        /// <summary>
        /// The median-filtered vector at index.
        /// </summary>
        public Vector3 Medium(int index)
        {
            return new Vector3(FloatSmoothArray.Median(xs, index), FloatSmoothArray.Median(ys, index), FloatSmoothArray.Median(zs, index));
        }
    }
}
