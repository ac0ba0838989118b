/*
 * A vehicle component type that adds no members to BaseVehicleComponent.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class GenericGearBox : BaseVehicleComponent
    {
    }
}
