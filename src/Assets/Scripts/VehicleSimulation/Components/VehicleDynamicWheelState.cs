/*
 * Adapts a vehicle physics wheel state to IWheelState by reading its fields again on each access,
 * so values stay current. A missing wheel collider gives an empty name and zero angular velocity
 * instead of an exception.
 */
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public class VehicleDynamicWheelState : IWheelState
    {
        private readonly VehicleBase.WheelState _wheelState;

        public VehicleDynamicWheelState(VehicleBase.WheelState wheelState)
        {
            _wheelState = wheelState;
        }

        public VPWheelCollider wheelCol { get { return _wheelState.wheelCol; } }

        public string wheelColName { get { return _wheelState.wheelCol != null ? _wheelState.wheelCol.name : string.Empty; } }

        /// <summary>
        /// A wheel counts as grounded while its suspension carries any positive load.
        /// </summary>
        public bool grounded { get { return _wheelState.suspensionLoad > 0f; } }

        public float angularVelocity { get { return _wheelState.wheelCol != null ? _wheelState.wheelCol.angularVelocity : 0f; } }

        public GroundMaterial groundMaterial { get { return _wheelState.groundMaterial; } }

        public float combinedTireSlip { get { return 0f; } }

        public float normalizedload { get { return _wheelState.suspensionCompression; } }
    }
}
