using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The grid resistors' dryer: it dries them while its switch is held and the engine runs
    public class GrillsDryer : BaseVehicleComponent, IGrillDryControl
    {
        private IEngine _engine;
        private bool _dryerEnabled;

        public override void InjectDependencies(IContainer container)
        {
            _engine = container.GetVehicleComponent<IEngine>();
        }

        public bool GrillsAreDrying() => _dryerEnabled && _engine.IsWorking();

        public void SetDryer(bool dryerEnabled)
        {
            _dryerEnabled = dryerEnabled;
        }
    }
}
