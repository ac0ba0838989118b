/*
 * Switches between rabbit and turtle modes, queries each one, and sets a gear wheel ratio.
 */
namespace VehicleDynamics{
	public interface IGearboxExcavator {
		void ActiveRabbitMode();
		void ActiveTurtleMode();
		bool IsTurtleModeActive();
		bool IsRabbitModeActive();
		void SetGearWheelValue(float ratio);   
	}
}
