/*
 * Running arithmetic mean accumulated in a double. It reads 0 before any value is added, and Reset
 * starts over.
 */
namespace VehicleDynamics
{
    public class TinyMean
    {
        private double sum;
        private int count;

        public float Mean
        {
            get { return count > 0 ? (float)(sum / count) : 0f; }
        }

        public void Add(float value)
        {
            sum += value;
            count++;
        }

        public void Reset()
        {
            sum = 0;
            count = 0;
        }
    }
}
