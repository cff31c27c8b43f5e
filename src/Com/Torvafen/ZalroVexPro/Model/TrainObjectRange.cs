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

        // A measure without a reading yet is in range.
        public bool IsOutRange
        {
            get { return currValue.HasValue && (currValue.Value < minValue || currValue.Value > maxValue); }
        }
    }
}
