using System.Collections.Generic;

namespace Com.Torvafen.Utils
{
    /// <summary>
    /// Median smoothing of sampled curves: each value becomes the median of the values within
    /// HALF_WINDOW samples on either side (fewer at the ends), which removes single-sample spikes
    /// and keeps steps and peaks in place.
    /// </summary>
    public static class FloatSmoothArray
    {
        public const int HALF_WINDOW = 2;

        public static float[] SmoothFloatArray(float[] values)
        {
            float[] smoothed = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                smoothed[i] = Median(values, i);
            }
            return smoothed;
        }

        /// <summary>
        /// The median of the window around index; of an even count, the mean of the middle two.
        /// </summary>
        public static float Median(IList<float> values, int index)
        {
            int start = System.Math.Max(0, index - HALF_WINDOW);
            int end = System.Math.Min(values.Count - 1, index + HALF_WINDOW);
            List<float> window = new List<float>(end - start + 1);
            for (int i = start; i <= end; i++)
            {
                window.Add(values[i]);
            }
            window.Sort();
            int middle = window.Count / 2;
            return window.Count % 2 == 1 ? window[middle] : (window[middle - 1] + window[middle]) / 2f;
        }
    }
}
