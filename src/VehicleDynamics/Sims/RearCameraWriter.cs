/*
 * Writes the rear camera component's IsRearCamera flag to the RCameraLed bus key each time Write
 * is called.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class RearCameraWriter : ComponentWriter<IRearCamera, RearCameraWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.RCameraLed, component.IsRearCamera);
		}

		public void Dispose()
		{
		}
	}
}
