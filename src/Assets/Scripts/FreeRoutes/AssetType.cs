/*
 * Enumerates asset kinds: vehicle, pedrestrian, logsimVehicle, ball and animal.
 */
namespace RouteCreator
{
    public enum AssetType
    {
        vehicle,
        pedrestrian,
        logsimVehicle,
        ball,
        animal
    }
}
