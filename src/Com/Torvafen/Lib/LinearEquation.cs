namespace Com.Torvafen.Lib
{
    /// <summary>
    /// The straight line through two points (x1, y1) and (x2, y2), written as a·x + b·y + c = 0.
    /// </summary>
    public class LinearEquation
    {
        private readonly float a;
        private readonly float b;
        private readonly float c;
        private readonly float x1;
        private readonly float y1;

        public LinearEquation(float x1, float y1, float x2, float y2)
        {
            a = y2 - y1;
            b = x1 - x2;
            c = x2 * y1 - x1 * y2;
            this.x1 = x1;
            this.y1 = y1;
        }

        /// <summary>
        /// The squared distance from the point (x, y) to the line; when both points were the same,
        /// the squared distance to that point.
        /// </summary>
        public float sqrDistance(float x, float y)
        {
            float norm = a * a + b * b;
            if (norm == 0)
            {
                return (x - x1) * (x - x1) + (y - y1) * (y - y1);
            }
            float d = a * x + b * y + c;
            return d * d / norm;
        }
    }
}
