/*
 * The three ways a cargo move can be reported: by zone, by distance, or between zones.
 */
namespace TellaDor.Cargo
{
    public enum CargoMovedNotificationMode
    {
        ZONE_MODE,
        DISTANCE_MODE,
        BETWEEN_ZONE_MODE
    }
}
