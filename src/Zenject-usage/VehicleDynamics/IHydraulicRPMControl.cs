/*
 * Hydraulic RPM control: the accelerator can be set, read or locked to a value. It also covers a
 * power mode from HydraulicRPMControl.Mode, idling and breakdown switches, and an RPM feedback
 * update.
 */
namespace VehicleDynamics{
	public interface IHydraulicRPMControl {
		void SetAccelerator(float value);
		void SetMode(HydraulicRPMControl.Mode newMode);
		void SetBreakdownBehaviour(bool enable);
		void UpdateIdlingMode(bool IdlingMode);
		void UpdateHydraulicsRpmFeedback ();
		void LockAcceleratorToValue(bool isLocked, float value);
		float GetAccelerator();

		bool IsIdleModeActive { get; }
		bool IsIdling { get; }
		HydraulicRPMControl.Mode PowerMode { get; }
	}
}
