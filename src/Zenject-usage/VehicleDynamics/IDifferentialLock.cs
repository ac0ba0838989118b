/*
 * Front, rear and longitudinal differential locks, each with an engaged flag, a separate input
 * flag and an activation setter.
 */
namespace VehicleDynamics{
	public interface IDifferentialLock : IComponent
	{
		bool FrontLockEngaged { get; }
		bool RearLockEngaged { get; }
		bool LongLockEngaged { get; }

		bool ForwardLockInput { get; }
		bool RearLockInput { get; }
		bool LongLockInput { get; }

		void SetLongLockActive (bool active);
		void SetRearLockActive (bool active);
		void SetFronLockActive (bool active);
	}
}
