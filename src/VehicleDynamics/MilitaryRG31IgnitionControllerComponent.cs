/*
 * Relays the warning lamps and key state of the RG31 ignition controller component to the bus on
 * every Write call, with one key per lamp or flag.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class RG31IgnitionWriter : ComponentWriter<MilitaryRG31IgnitionControllerComponent, RG31IgnitionWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.LedBat, component.BatteryChargeLight);
			bus.Write(DataBusKey.LedSolen, component.SolenLight);
			bus.Write(DataBusKey.LedEngRed, component.EngineRedLight);
			bus.Write(DataBusKey.LedEngYell, component.EngineYellowLight);
			bus.Write(DataBusKey.TransmissionModLight, component.TransmissionModLight);
			// LowOilPressureLight is published under the OilFailure key.
			bus.Write(DataBusKey.OilFailure, component.LowOilPressureLight);
			// Ignition and KeyActive are separate component values, written to KeyEnabled and
			// KeyActive.
			bus.Write(DataBusKey.KeyEnabled, component.Ignition);
			bus.Write(DataBusKey.KeyActive, component.KeyActive);
		}

		public void Dispose()
		{
		}
	}
}
