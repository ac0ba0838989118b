/// <summary>The load-weight system of a loader: the light that it shows for the weight in its bucket.</summary>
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
