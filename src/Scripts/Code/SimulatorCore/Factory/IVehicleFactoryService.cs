using TellaDor.Vehicles.VehicleFactory;

namespace VehicleFactory
{
    /// <summary>The factories of the trainee's vehicle and of its trailers, which build the pieces of them that are made after the spawn (lights).</summary>
    public interface IVehicleFactoryService
    {
        TellaDor.Vehicles.VehicleFactory.VehicleFactory MotorVehicleFactory { get; }
        TrailerFactory[] TrailerFactories { get; }
    }
}
