/// <summary>
/// Holds only a nested enum of four light states, none through red.
/// </summary>
public class LoadweightSystemHandler
{
    public enum Lights
    {
        none,
        green,
        yellow,
        red
    }
}
