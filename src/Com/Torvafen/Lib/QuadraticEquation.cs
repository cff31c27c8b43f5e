namespace Com.Torvafen.Lib
{
    /// <summary>
    /// The parabola through three points (x1, y1), (x2, y2), (x3, y3). Where two of the points
    /// share an x, it is the line through two that differ, or the constant y1 if all x are one.
    /// </summary>
    public class QuadraticEquation
    {
        private readonly float x1, y1, x2, y2, x3, y3;

        public QuadraticEquation(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            if (x1 == x2)
            {
                x2 = x3;
                y2 = y3;
            }
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
            this.x3 = x3;
            this.y3 = y3;
        }

        /// <summary>
        /// The curve's y at x, in Lagrange form.
        /// </summary>
        public float GetYValue(float x)
        {
            if (x1 == x2)
            {
                return y1;
            }
            if (x3 == x1 || x3 == x2)
            {
                return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
            }
            return y1 * (x - x2) * (x - x3) / ((x1 - x2) * (x1 - x3))
                + y2 * (x - x1) * (x - x3) / ((x2 - x1) * (x2 - x3))
                + y3 * (x - x1) * (x - x2) / ((x3 - x1) * (x3 - x2));
        }
    }
}
