/*
 * Gives the RewiredActions id used as the LazyDev1 vehicle button.
 */
namespace TellaDor.Services
{
    public static class VehicleInputButton
    {
        public const int LazyDev1 = RewiredActions.Debug_NextSpawnPoint;
    }
}
