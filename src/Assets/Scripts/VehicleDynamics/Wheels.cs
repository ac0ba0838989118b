/*
 * Exposes the physics vehicle's wheels through IWheels: indices, axle count, tire friction, brake
 * torque and per-wheel state wrappers. SetVehiclePhysics stores the vehicle and immediately builds
 * the wheel-state array, so every other member needs it to have been called first.
 */
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Wheels : IWheels, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        #region IVehiclePhysicsReliant implementation
        private VehicleBase vehicle;
        private IWheelState[] _wheelStates;

        /// <summary>
        /// Returns the same array built at injection, not a fresh copy, so its length matches the
        /// wheel count at that time.
        /// </summary>
        public IWheelState[] WheelStates()
        {
            return _wheelStates;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetInternalObject();
        }
        #endregion

        #region IWheels implementation

        public int GetWheelIndex(int axle, WheelPosition position = WheelPosition.Default)
        {
            return vehicle.GetWheelIndex(axle, position.Translate2VehicleBaseWheelPos());
        }

        /// <summary>
        /// Uses the axle array of a VPVehicleController. Otherwise it halves the wheel count with
        /// integer division: 6 wheels gives 3 axles and 5 wheels gives 2.
        /// </summary>
        public int GetNumAxis()
        {
            var vehicleController = vehicle as VPVehicleController;
            return vehicleController != null ? vehicleController.axles.Length : vehicle.wheelCount / 2;
        }

        public void SetAdherence(int index, TireFriction adherence)
        {
            vehicle.SetWheelTireFriction(index, adherence);
        }

        public TireFriction GetAdherence(int index)
        {
            return vehicle.GetWheelTireFriction(index);
        }

        /// <summary>
        /// For every axle, the same torque is added to the wheel at the Default position and the
        /// wheel at the Right position.
        /// </summary>
        public void ApplyBrakeTorqueToAllWheels(float brakeTorque)
        {
            for (int iAxle = 0, nAxles = vehicle.GetAxleCount(); iAxle < nAxles; iAxle++)
            {
                int wheelIndex = vehicle.GetWheelIndex(iAxle, VehicleBase.WheelPos.Default);
                int wheelIndex2 = vehicle.GetWheelIndex(iAxle, VehicleBase.WheelPos.Right);
                vehicle.AddWheelBrakeTorque(wheelIndex, brakeTorque);
                vehicle.AddWheelBrakeTorque(wheelIndex2, brakeTorque);
            }
        }
        #endregion
        /// <summary>
        /// Wraps each of the vehicle's wheel states in a VehicleDynamicWheelState, replacing any
        /// earlier array on each call.
        /// </summary>
        public void GetInternalObject()
        {
            vehicle.GetInternalObject(typeof(Gearbox));
            _wheelStates = new IWheelState[vehicle.wheelState.Length];
            for(int i = 0; i < vehicle.wheelState.Length; i++)
            {
                var wheelState = vehicle.wheelState[i];
                _wheelStates[i] = new VehicleDynamicWheelState(wheelState);
            }
        }
    }
}
