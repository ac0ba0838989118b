/*
 * Descriptor listing the parameters of each shovel on the vehicle.
 */
namespace VehicleDynamics
{
    public class ShovelDescriptor : BaseVehicleDescriptor
    {
        public ShovelParameters[] shovels;
    }
}
