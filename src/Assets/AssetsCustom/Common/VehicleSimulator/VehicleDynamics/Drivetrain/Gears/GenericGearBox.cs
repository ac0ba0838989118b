using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>The gearbox of a machine that the rear-gear camera watches; it holds nothing that its callers read.</summary>
    public class GenericGearBox : BaseVehicleComponent
    {
    }
}
