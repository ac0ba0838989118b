/*
 * Light settings: off, left, right or emergency.
 */
namespace RouteCreator
{
    public enum LightsOption
    {
        off,
        left,
        right,
        emergency
    }
}
