namespace DynamicWind.RegionWind
{
    /// <summary>The wind's drag force on the machine: its magnitude, in newtons.</summary>
    public interface IDragForce
    {
        float ForceMagnitude { get; }
    }
}
