/*
 * Feeds a GearboxStateMachine.Event into the gear state machine through NextGear.
 */
namespace VehicleDynamics
{
	public interface IGearStateMachine {
		void NextGear(GearboxStateMachine.Event e);
	}
}
