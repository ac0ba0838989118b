/*
 * A wheel component that exposes wheel states, per-index adherence, brake torque applied to all
 * wheels, and the axis count.
 */
using VehiclePhysics;

namespace VehicleDynamics {
	public enum WheelPosition {
        Default = 0,
        /// <summary>
        /// Shares the value 0 with Default, so leaving out the position in GetWheelIndex is the
        /// same as passing Left.
        /// </summary>
        Left = 0,
        Right = 99,
    }

    public interface IWheels : IComponent
    {
       	Components.IWheelState[] WheelStates();
		int GetWheelIndex (int axle, WheelPosition position = WheelPosition.Default);
		void SetAdherence(int index, TireFriction adherence);
		TireFriction GetAdherence(int index);
        void ApplyBrakeTorqueToAllWheels(float torque);
        int GetNumAxis();
    }
}
