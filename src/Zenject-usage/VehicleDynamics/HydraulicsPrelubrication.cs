using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The engine's prelubrication: the first seconds of the key held at start, before the engine runs
    public class HydraulicsPrelubrication : BaseVehicleComponent, IHydraulicsPrelubrication
    {
        [SerializeField] private float prelubricationTime = 2f;

        private IIgnitionController _ignition;
        private DriveTrainController _driveTrain;
        private float _igniteTime;

        public bool IsPrelubricating { get; private set; }

        public override void InjectDependencies(IContainer container)
        {
            _ignition = container.GetVehicleComponent<IIgnitionController>();
            _driveTrain = container.GetVehicleComponent<DriveTrainController>();
        }

        public override void OnUpdate()
        {
            bool starting = _ignition.KeyStatus == IgnitionState.Ignite && !_driveTrain.IsWorking();
            _igniteTime = starting ? _igniteTime + Time.deltaTime : 0f;
            IsPrelubricating = starting && _igniteTime < prelubricationTime;
        }
    }
}
