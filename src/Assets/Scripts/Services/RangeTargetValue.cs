/*
 * Target value given as two bounds, MinValue and MaxValue, stored as passed.
 */
namespace TellaDor.Services
{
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
