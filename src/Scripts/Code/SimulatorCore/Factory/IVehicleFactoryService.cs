/*
 * Contract exposing one factory for the motor vehicle and an array of trailer factories.
 */
using TellaDor.Vehicles.VehicleFactory;

namespace VehicleFactory
{
    public interface IVehicleFactoryService
    {
        TellaDor.Vehicles.VehicleFactory.VehicleFactory MotorVehicleFactory { get; }
        TrailerFactory[] TrailerFactories { get; }
    }
}
