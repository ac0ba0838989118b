/*
 * Writes throttle-lock requests to the dumper's DumperExtendedControl and reports whether the lock
 * is in effect.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    [Serializable]
    public class DumperVPPLockThrottleComponent : BaseVehicleComponent, IDumperVPPLockThrottle
    {
        public bool IsThrottleLocked { get; set; }

        private VehiclePhysics.VehicleBase _vehicle;
        private VehiclePhysics.Specialized.DumperExtendedControl _dumperExtendedControl;

        public override void InjectDependencies(IContainer container)
        {
            _vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _dumperExtendedControl = _vehicle.GetComponent<VehiclePhysics.Specialized.DumperExtendedControl>();
        }

        public void LockThrottle(bool locked)
        {
                _dumperExtendedControl.throttleLock = locked;
                // True only when the request is on and the control's throttleLockEnabled is also
                // set, so a true request can still report false.
                IsThrottleLocked = _dumperExtendedControl.throttleLock && _dumperExtendedControl.throttleLockEnabled;
        }
    }
}
