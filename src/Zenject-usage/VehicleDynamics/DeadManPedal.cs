using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The dead-man pedal, held by the operator's foot
    public class DeadManPedal : BaseVehicleComponent, IDeadMan
    {
        public bool IsDead { get; set; }
    }
}
