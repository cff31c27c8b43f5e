using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace zalroVex.Data
{
    /// <summary>
    /// Series read out of a swing's frames (times, one bone's positions, rotations and speeds) and
    /// the extremes of a curve.
    /// </summary>
    public static partial class Extend
    {
        /// <summary>
        /// The time of every frame.
        /// </summary>
        public static float[] GetTims(List<HitData> hitData)
        {
            return GetTims(hitData, 0, hitData.Count - 1);
        }

        /// <summary>
        /// The times of the frames from start to end, both included.
        /// </summary>
        public static float[] GetTims(List<HitData> hitData, int start, int end)
        {
            float[] times = new float[end - start + 1];
            for (int i = start; i <= end; i++)
            {
                times[i - start] = hitData[i].time;
            }
            return times;
        }

        public static Vector3[] GetSkeletonPos(List<HitData> hitData, SkeletonType type)
        {
            return hitData.Select(frame => frame.skeletonsData[(int)type].position).ToArray();
        }

        public static Vector3[] GetSkeletonRot(List<HitData> hitData, SkeletonType type)
        {
            return hitData.Select(frame => frame.skeletonsData[(int)type].rotation).ToArray();
        }

        /// <summary>
        /// The bone's speed in every frame (the length of its speed vector).
        /// </summary>
        public static float[] GetSkeletonSpeed(List<HitData> hitData, SkeletonType type)
        {
            return hitData.Select(frame => frame.skeletonsData[(int)type].speed.magnitude).ToArray();
        }

        public static float GetMaxValue(this float[] values)
        {
            return values.Max();
        }

        public static float GetMinValue(this float[] values)
        {
            return values.Min();
        }
    }
}
