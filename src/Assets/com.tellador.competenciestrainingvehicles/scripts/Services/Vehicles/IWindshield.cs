namespace TellaDor.Vehicles
{
    /// <summary>
    /// The state that the interior glass of the vehicle shows.
    /// </summary>
    public enum GLASS_STATE
    {
        BROKEN,
        MUD,
        CLEAN,
        NORMAL,
        SHOT,
        REPAIRED
    }

    /// <summary>
    /// The windshield of the vehicle.
    /// </summary>
    public interface IWindshield
    {
        void SetInteriorGlassState(GLASS_STATE glassState);
    }
}
