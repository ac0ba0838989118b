/// <summary>
/// Closed set of rumble effects: the private constructor allows only these five static instances,
/// with Value 0 to 4, so they can be compared by reference.
/// </summary>
public class RumbleType
{
    public int Value { get; private set; }

    private RumbleType(int value)
    {
        Value = value;
    }

    public static readonly RumbleType SmoothTerrain = new RumbleType(0);
    public static readonly RumbleType RoughTerrain = new RumbleType(1);
    public static readonly RumbleType StallEffect = new RumbleType(2);
    public static readonly RumbleType IgnitionEffect = new RumbleType(3);
    public static readonly RumbleType LoadEffect = new RumbleType(4);
}
