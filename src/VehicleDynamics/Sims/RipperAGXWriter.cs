/*
 * Writes the ripper's lift value to RipperLift, the same key that RipperWriter fills from its own
 * component.
 */
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class RipperAGXWriter : ComponentWriter<IRipperAGX, RipperAGXWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.RipperLift, component.LiftValue);
		}

		public void Dispose()
		{
		}
	}
}
