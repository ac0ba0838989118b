namespace TellaDor.Services
{
    /// <summary>The input actions with which the vehicle services are driven by hand.</summary>
    public static class VehicleInputButton
    {
        /// <summary>The developer's button that moves the machine to the next spawn point.</summary>
        public const int LazyDev1 = RewiredActions.Debug_NextSpawnPoint;
    }
}
