/*
 * Vehicle component that holds only a settable hydraulic lock flag.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class HydraulicLock : BaseVehicleComponent, IHydraulicLock
    {
        public bool IsLocked { get; set; }
    }
}
