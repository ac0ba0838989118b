using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The hydraulics' priority (swing, boom or arm) that the cab's switches choose
    public class ExcavatorPriorityModesComponent : BaseVehicleComponent, IExcavatorPriorityModes
    {
        public ExcavatorPriorityModes.Mode PriorityMode { get; private set; } = ExcavatorPriorityModes.Mode.Boom;

        public void SetPriorityMode(ExcavatorPriorityModes.Mode mode, float swing, float boom, float arm)
        {
            PriorityMode = mode;
        }
    }
}
