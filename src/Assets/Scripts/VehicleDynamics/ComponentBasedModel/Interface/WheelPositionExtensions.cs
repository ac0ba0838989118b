/*
 * Maps WheelPosition to the physics library's wheel position: Right stays Right, and every other
 * value becomes Default.
 */
using VehiclePhysics;

namespace VehicleDynamics {
    public static class WheelPositionExtensions
    {
        public static VehicleBase.WheelPos Translate2VehicleBaseWheelPos(this WheelPosition position)
        {
            return position == WheelPosition.Right ? VehicleBase.WheelPos.Right : VehicleBase.WheelPos.Default;
        }
    }
}
