/*
 * Declares an empty class with no fields, methods or state of its own.
 */
namespace TellaDor.Vehicles
{
    public class VehiclesHub
    {
    }
}
