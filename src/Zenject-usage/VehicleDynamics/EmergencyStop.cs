using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The emergency stop: pressed, it stops the engine and blocks the ignition until it is released
    public class EmergencyStop : BaseVehicleComponent, IEmergencyStop
    {
        private DriveTrainController _driveTrain;
        private IIgnitionControllerWithBlocker _ignition;

        public bool Stopped { get; set; }

        public override void InjectDependencies(IContainer container)
        {
            _driveTrain = container.GetVehicleComponent<DriveTrainController>();
            _ignition = container.GetVehicleComponent<IIgnitionControllerWithBlocker>();
        }

        public override void OnUpdate()
        {
            _ignition.SetBlocked(this, Stopped);
            if (Stopped && _driveTrain.IsEngineStarted())
                _driveTrain.StopEngine();
        }
    }
}
