/*
 * Computes an axis-aligned world-space box around a RectTransform's four corners;
 * EHorizontalLayout calls it while laying out its children.
 */
using UnityEngine;

namespace ALROVO
{
    public static class ALROVOTools
    {
        /// <summary>
        /// The channels are given as byte values divided by 255, because Color takes components in
        /// the 0 to 1 range.
        /// </summary>
        public static Color DefaultHightLight = new Color(31f / 255, 181f / 255, 171f / 255);

        public static Bounds getWorldBounds(RectTransform rect)
        {
            // A null rect gives a default Bounds, centred at the origin with zero size, instead of
            // throwing.
            if (rect == null) return new Bounds();
            Vector3[] fourCorners = new Vector3[4];
            rect.GetWorldCorners(fourCorners);
            // Start min at the largest float and max at the smallest, so the first corner replaces
            // both.
            Vector3 vectorMin = new Vector3(float.MaxValue, float.MaxValue,float.MaxValue);
            Vector3 vectorMax = new Vector3(float.MinValue, float.MinValue,float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                vectorMin = Vector3.Min(vectorMin, fourCorners[i]);
                vectorMax = Vector3.Max(vectorMax, fourCorners[i]);
            }
            // The box starts as a zero-size box at the minimum corner and then grows to reach the
            // maximum corner, so it spans exactly min to max.
            Bounds bounds = new Bounds(vectorMin, Vector3.zero);
            bounds.Encapsulate(vectorMax);

            return bounds;
        }
    }
}
