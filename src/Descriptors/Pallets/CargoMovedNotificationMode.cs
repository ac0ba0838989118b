namespace TellaDor.Cargo
{
    /// <summary>How a pallet tells that it has been moved: on entering an unloading zone, by the distance it was carried, or between zones.</summary>
    public enum CargoMovedNotificationMode
    {
        ZONE_MODE,
        DISTANCE_MODE,
        BETWEEN_ZONE_MODE
    }
}
