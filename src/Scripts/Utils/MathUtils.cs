/// <summary>
/// Linearly remaps a value: 5 in 0..10 to 100..200 gives 150, and an empty source range gives
/// newMin.
/// </summary>
public static class MathUtils
{
    public static float Scale(this float value, float min, float max, float newMin, float newMax)
    {
        if (max == min)
            return newMin;

        return newMin + (value - min) * (newMax - newMin) / (max - min);
    }
}
