/*
 * Automatic speed mode contract: a preselected mode, an active flag, a target speed, and SetAccel
 * and ResDecel commands.
 */
namespace VehicleDynamics
{
	public interface IAutoSpeedMode : IVehiclePhysicsReliant {
		PreselectionAutoSpeedMode ActiveAutoSpeedMode { get; }
		void SetSwitch(PreselectionAutoSpeedMode switchMode);
		bool IsSpeedSetActive { get; } 
		float TargetSpeed { get; } 

		bool DumpIsFloating { get; set; }

		void SetAccel();
		void ResDecel();
	}	
}
