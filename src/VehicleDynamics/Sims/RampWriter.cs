/*
 * Publishes the ramp's main state as an integer status, a derived extended flag and its
 * retract-failure flag.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class RampWriter : ComponentWriter<IRampControl, RampWriter>, IBusWriter
	{
		public void Write()
		{
			// Any state other than Retracted sets this true, not only a fully extended one.
			bus.Write(DataBusKey.ExtendedRamp, !component.MainState.Equals(State.Retracted));
			bus.Write(DataBusKey.StatusRamp, (int)component.MainState);
			bus.Write(DataBusKey.IsRetractingFailed, component.IsRetractingFailed);
		}

		public void Dispose()
		{
		}
	}
}
