/*
 * Passes throttle-lock requests to the vehicle's VPDieselElectricController2 and reports the
 * controller's resulting lock state.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    [Serializable]
    public class ElectricDumperVPPLockThrottleComponent : BaseVehicleComponent, IDumperVPPLockThrottle
    {
        public bool IsThrottleLocked { get; set; }

        private VehiclePhysics.VehicleBase _vehicle;
        private VehiclePhysics.Specialized.VPDieselElectricController2 _dieselElectricController2;

        public override void InjectDependencies(IContainer container)
        {
            _vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
            // The vehicle base is cast directly, so it must be a VPDieselElectricController2 or
            // the cast throws.
            _dieselElectricController2 = (VehiclePhysics.Specialized.VPDieselElectricController2)_vehicle;
        }

        public void LockThrottle(bool locked)
        {
            _dieselElectricController2.throttleLockInput = locked;
            // Reads the controller's throttleLockEnabled instead of echoing the request, so the
            // reported state can differ from locked.
            IsThrottleLocked = _dieselElectricController2.throttleLockEnabled;
        }
    }
}
