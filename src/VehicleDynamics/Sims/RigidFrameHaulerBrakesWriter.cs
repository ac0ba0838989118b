/*
 * Copies the hauler's four brake-related values from its brakes component to the bus on each
 * Write.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class RigidFrameHaulerBrakesWriter : ComponentWriter<IRigidFrameHaulerBrakes, RigidFrameHaulerBrakesWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.LoadDumpBrake, component.LoadDumpBrake);
			// ParkingBrake is published under the HandBrake key, and BlockedBrakes under
			// BlockedBrake.
			bus.Write(DataBusKey.HandBrake, component.ParkingBrake);
			bus.Write(DataBusKey.RetarderPedal, component.RetarderPedal);
			bus.Write(DataBusKey.BlockedBrake, component.BlockedBrakes);
		}

		public void Dispose()
		{
		}
	}
}
