using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The engine's prelubrication: the first seconds of the key held at start, before the engine runs; the start waits for it
    public class HydraulicsPrelubrication : BaseVehicleComponent, IHydraulicsPrelubrication
    {
        [SerializeField] private float prelubricationTime = 2f;

        private IIgnitionControllerWithBlocker _ignition;
        private DriveTrainController _driveTrain;
        private float _igniteTime;

        public bool IsPrelubricating { get; private set; }

        public override void InjectDependencies(IContainer container)
        {
            _ignition = container.GetVehicleComponent<IIgnitionControllerWithBlocker>();
            _driveTrain = container.GetVehicleComponent<DriveTrainController>();
        }

        public override void OnUpdate()
        {
            bool starting = _ignition.KeyStatus == IgnitionState.Ignite && !_driveTrain.IsWorking();
            _igniteTime = starting ? _igniteTime + Time.deltaTime : 0f;
            IsPrelubricating = starting && _igniteTime < prelubricationTime;
            // the ignition blocked with the engine off until the key has been held the prelubrication's time
            _ignition.SetBlocked(this, !_driveTrain.IsWorking() && _igniteTime < prelubricationTime);
        }
    }
}
