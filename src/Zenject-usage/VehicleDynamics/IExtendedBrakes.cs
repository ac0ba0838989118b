/*
 * Adds extra brake torque, a front-brake switch, emergency and manual retarder ratios, and an
 * auto-retarder mode to IVehicleBrakes.
 */
namespace VehicleDynamics{
	public interface IExtendedBrakes : IVehicleBrakes
	{
		float AdditionalBrakeTorque { get; set; }
		bool FrontBrakesOn { get;  set; }

		void SetEmergencyBrake(float ratio);
		void SetManualRetarder(float ratio);
		bool AutoRetarderMode { get; set; }
	}
}
