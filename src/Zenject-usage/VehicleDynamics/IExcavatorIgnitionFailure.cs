/*
 * Sets an ignition failure from a cause and a blocked flag, with an optional accelerator value
 * that defaults to 0.
 */
namespace VehicleDynamics{
	public interface IExcavatorIgnitionFailure
	{
		void SetIgnitionFailure (ExcavatorIgnitionFailure.Cause cause, bool isBlocked, float accelValue = 0f);
		bool IsFailing { get; }
	}
}
