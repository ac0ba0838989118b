/*
 * A contra-rotation flag plus idle-control and decelerator inputs, each set by a method and read
 * back by a property.
 */
namespace VehicleDynamics{
	public interface IBulldozer {
		bool IsContraRotating { get; set; }
		void SetIdleControlInput(float input);
		void SetDeceleratorInput(float input);
		float IdleControlInput { get; }
		float DeceleratorControlInput { get; }
	}
}
