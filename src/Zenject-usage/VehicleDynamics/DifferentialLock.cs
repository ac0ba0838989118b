/*
 * On each update, sets every lock's engaged state from its switch input and the speed of the
 * injected rigidbody. InjectDependencies must run before OnUpdate.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The differential locks (front, rear, longitudinal): a switch engages its lock only with the vehicle nearly
    // stopped, and releases it at once
    public class DifferentialLock : BaseVehicleComponent, IDifferentialLock
    {
        /// <summary>
        /// Speed limit in km/h for engaging a lock. A speed exactly equal to it still counts as
        /// slow.
        /// </summary>
        [SerializeField] private float maxEngageSpeedKmh = 5f;

        private IVehicleRigidbody _rigidbody;

        public bool FrontLockEngaged { get; private set; }
        public bool RearLockEngaged { get; private set; }
        public bool LongLockEngaged { get; private set; }
        public bool ForwardLockInput { get; private set; }
        public bool RearLockInput { get; private set; }
        public bool LongLockInput { get; private set; }

        public override void InjectDependencies(IContainer container)
        {
            _rigidbody = container.GetVehicleComponent<IVehicleRigidbody>();
        }

        public void SetLongLockActive(bool active) => LongLockInput = active;

        public void SetRearLockActive(bool active) => RearLockInput = active;

        public void SetFronLockActive(bool active) => ForwardLockInput = active;

        public override void OnUpdate()
        {
            bool slow = _rigidbody.SpeedInKilometersPerHour() <= maxEngageSpeedKmh;
            // A lock engages only at or below the limit, and once engaged it holds at any speed.
            // Switched on at 12 km/h, a lock waits until the speed falls to 5. Switching it off
            // releases it at once.
            FrontLockEngaged = ForwardLockInput && (FrontLockEngaged || slow);
            RearLockEngaged = RearLockInput && (RearLockEngaged || slow);
            LongLockEngaged = LongLockInput && (LongLockEngaged || slow);
        }
    }
}
