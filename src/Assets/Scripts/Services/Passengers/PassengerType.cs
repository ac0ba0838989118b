/*
 * Passenger kinds that requests, unboarding and waiting are keyed by.
 */
namespace TellaDor.Services.Passengers
{
    public enum PassengerType
    {
        Common,
        Handicapped,
        Yellow
    }
}
