using System;

namespace Com.Torvafen.Lib
{
    /// <summary>
    /// A curve that falls from 1 at x = 0 to 0 at x = length: (1 - x / length) raised to the
    /// curvature, so 1 is a straight fade and larger values fade out sooner.
    /// </summary>
    public class DampingEquation
    {
        private readonly int length;
        private readonly float curvature;

        public DampingEquation(int length, float curvature)
        {
            this.length = length;
            this.curvature = curvature;
        }

        public float GetValue(float x)
        {
            float rest = 1f - x / length;
            return rest <= 0 ? 0f : (float)Math.Pow(rest, curvature);
        }
    }
}
