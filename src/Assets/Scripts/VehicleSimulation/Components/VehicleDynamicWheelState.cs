using VehiclePhysics;

namespace VehicleDynamics.Components
{
    /// <summary>
    /// The state of a wheel of a Vehicle Physics Pro vehicle.
    /// </summary>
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
        /// A wheel touches the ground while its suspension carries load.
        /// </summary>
        public bool grounded { get { return _wheelState.suspensionLoad > 0f; } }

        public float angularVelocity { get { return _wheelState.wheelCol != null ? _wheelState.wheelCol.angularVelocity : 0f; } }

        /// <summary>
        /// The physics vehicle tells no ground material.
        /// </summary>
        public GroundMaterial groundMaterial { get { return null; } }

        /// <summary>
        /// The physics vehicle rolls its wheels within the grip of their tires: they do not slip.
        /// </summary>
        public float combinedTireSlip { get { return 0f; } }

        /// <summary>
        /// How compressed the wheel's suspension is, from 0 (free) to 1 (fully compressed).
        /// </summary>
        public float normalizedload { get { return _wheelState.suspensionCompression; } }
    }
}
