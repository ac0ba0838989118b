/*
 * Behaviour paired with a front vehicle. While the front vehicle's handbrake is engaged, it adds
 * handbrake torque to every wheel of this vehicle on each physics step. The front brakes are
 * looked up in InitWithDependencies. Until then, after Dispose, or when the front vehicle has no
 * brakes component, it does nothing.
 */
using VehicleDynamics;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    public class BrakeAllWheelsOnParkingMode : IUserVehicleBehaviour
    {
        private readonly Vehicle _vehicle;
        private readonly BaseUserVehicle _frontVehicle;
        private IVehicleBrakes _frontBrakes;

        public BrakeAllWheelsOnParkingMode(Vehicle vehicle, BaseUserVehicle frontVehicle)
        {
            _vehicle = vehicle;
            _frontVehicle = frontVehicle;
        }

        public void InitMyself()
        {
        }

        public void InitWithDependencies()
        {
            _frontBrakes = _frontVehicle.GetInteriorComponent<IVehicleBrakes>();
        }

        public void OnUpdate()
        {
        }

        public void OnFixedUpdate()
        {
            VehicleBase vehicleBase = _vehicle.VehicleBase;
            if (_frontBrakes == null || !_frontBrakes.HandBrakeEngaged || vehicleBase == null)
            {
                return;
            }

            // Uses the configured handbrake torque when the base is a VPVehicleController, and
            // otherwise the default from a fresh Brakes.Settings.
            float torque = vehicleBase is VPVehicleController controller ? controller.brakes.handbrakeTorque : new Brakes.Settings().handbrakeTorque;
            for (int wheel = 0; wheel < vehicleBase.wheelCount; wheel++)
            {
                vehicleBase.AddWheelBrakeTorque(wheel, torque);
            }
        }

        public void Dispose()
        {
            _frontBrakes = null;
        }
    }
}
