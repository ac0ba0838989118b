/*
 * Writes the right and left stabilizer position ratios from the stabilizers component to the bus
 * on each Write.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class StabilizersComponentWriter : ComponentWriter<IStabilizersAGX, StabilizersComponentWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.RightStabilizerRatio, component.RightPositionRatio);
			bus.Write(DataBusKey.LeftStabilizerRatio, component.LeftPositionRatio);
		}

		public void Dispose()
		{
		}
	}
}
