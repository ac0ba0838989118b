namespace RouteCreator
{
    /// <summary>The blinkers that a free route's vehicle has on.</summary>
    public enum LightsOption
    {
        off,
        left,
        right,
        emergency
    }
}
