namespace TellaDor.Services
{
    /// <summary>A target between two values, as the pedals' targets are given.</summary>
    public class RangeTargetValue : ITargetValue
    {
        public float MinValue;

        public float MaxValue;

        public RangeTargetValue(float minValue, float maxValue)
        {
            MinValue = minValue;
            MaxValue = maxValue;
        }
    }
}
