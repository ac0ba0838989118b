/*
 * Copies the offroad component's IsOffroad flag to the Offroad bus key on each Write.
 */
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class OffroadWriter : ComponentWriter<IOffroad, OffroadWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.Offroad, component.IsOffroad);
		}

		public void Dispose()
		{
		}
	}
}
