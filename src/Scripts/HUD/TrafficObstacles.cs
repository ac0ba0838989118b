/*
 * Enum with no named members.
 */
namespace TellaDor.Services.VOT
{
    public enum TrafficObstacles
    {
    }
}
