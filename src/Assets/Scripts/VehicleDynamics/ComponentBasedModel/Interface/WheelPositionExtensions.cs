using VehiclePhysics;

namespace VehicleDynamics {
    public static class WheelPositionExtensions
    {
        /// <summary>
        /// The wheel position of the physics vehicle for a wheel position of the machine.
        /// </summary>
        public static VehicleBase.WheelPos Translate2VehicleBaseWheelPos(this WheelPosition position)
        {
            return position == WheelPosition.Right ? VehicleBase.WheelPos.Right : VehicleBase.WheelPos.Default;
        }
    }
}
