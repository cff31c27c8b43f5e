namespace Com.Torvafen.ZalroVexPro.Model
{
    /// <summary>
    /// The target range of one trained body measure and its latest live reading.
    /// </summary>
    public class TrainObjectRange
    {
        public TrainObjectState trainObject;

        public float minValue;

        public float maxValue;

        // Null until the live figure has given a reading for this measure.
        public float? currValue;

        // A measure without a reading yet is in range. The limits count either way round, as the ring
        // (Circle) draws them: a minimum of 30 open and a maximum of 5 open span 5 to 30.
        public bool IsOutRange
        {
            get
            {
                return currValue.HasValue && (currValue.Value < System.Math.Min(minValue, maxValue)
                    || currValue.Value > System.Math.Max(minValue, maxValue));
            }
        }
    }
}
