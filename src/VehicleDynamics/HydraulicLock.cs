using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The hydraulic lock of a machine's work tool: while it is locked the tool's controller holds every joint still.
    /// The machine starts with its hydraulics unlocked.
    /// </summary>
    public class HydraulicLock : BaseVehicleComponent, IHydraulicLock
    {
        public bool IsLocked { get; set; }
    }
}
