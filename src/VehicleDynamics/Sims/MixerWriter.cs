/*
 * Writes whether the mixer component is running to the MixerOn bus key on each Write.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class MixerWriter : ComponentWriter<IMixer, MixerWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.MixerOn, component.MixerOn);
		}

		public void Dispose()
		{
		}
	}
}
