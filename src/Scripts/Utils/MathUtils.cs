/// <summary>Small maths helpers.</summary>
public static class MathUtils
{
    /// <summary>
    /// Maps value linearly from the range [min, max] onto [newMin, newMax] (min maps to newMin, max to newMax); a value
    /// out of the range maps out of the new one. An empty range maps everything to newMin.
    /// </summary>
    public static float Scale(this float value, float min, float max, float newMin, float newMax)
    {
        if (max == min)
            return newMin;

        return newMin + (value - min) * (newMax - newMin) / (max - min);
    }
}
