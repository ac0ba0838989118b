namespace VehicleDynamics
{
    /// <summary>
    /// The running mean of the values added to it, kept in a sum and a count (no list of the values).
    /// </summary>
    public class TinyMean
    {
        private double sum;
        private int count;

        /// <summary>
        /// The mean of the values added so far; 0 before any.
        /// </summary>
        public float Mean
        {
            get { return count > 0 ? (float)(sum / count) : 0f; }
        }

        public void Add(float value)
        {
            sum += value;
            count++;
        }

        /// <summary>
        /// Starts the mean again, with no values.
        /// </summary>
        public void Reset()
        {
            sum = 0;
            count = 0;
        }
    }
}
