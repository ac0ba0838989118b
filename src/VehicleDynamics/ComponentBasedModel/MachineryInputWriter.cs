/*
 * Forwards operator axis inputs for wheel-loader and backhoe controls to the bus. Create looks up
 * the vehicle's MachineryInput interior component and returns null when it is absent. Write then
 * reads axis IDs from that component and asks the input service for each axis value.
 */
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics;
using VehicleDynamics.Input;

namespace TellaDor.Services.Bus
{
	public class MachineryInputWriter : IBusWriter
	{
		private IDataBusService bus;

		private IInputService inputService;

		private MachineryInput _machineryInput;

		public MachineryInputWriter(IDataBusService bus, IVehicle vehicle, IInputService inputService)
		{
			this.bus = bus;
			this.inputService = inputService;
			// The as-cast yields null if the component is not a MachineryInput. Calling this
			// public constructor directly skips the check that Create makes.
			_machineryInput = vehicle.GetInteriorComponent<IMachineryInput>() as MachineryInput;
		}

		public static MachineryInputWriter Create(IDataBusService bus, IVehicle vehicle, IInputService inputService)
		{
			// The lookup is done here to decide, before construction, whether a writer is needed
			// at all.
			if ((vehicle.GetInteriorComponent<IMachineryInput>() as MachineryInput) == null)
			{
				return null;
			}
			return new MachineryInputWriter(bus, vehicle, inputService);
		}

		public void Dispose()
		{
		}

		public void Write()
		{
			// Without an input service, nothing is written.
			if (inputService != null)
			{
				// Each control group is written only while its enabled flag is set, so a vehicle
				// may publish either group, both or neither.
				if (_machineryInput.wheelLoaderInput.enabled)
				{
					bus.Write(DataBusKey.LoaderBoomInput, inputService.GetAxis(_machineryInput.wheelLoaderInput.boomId));
					bus.Write(DataBusKey.LoaderBucketInput, inputService.GetAxis(_machineryInput.wheelLoaderInput.bucketId));
				}
				if (_machineryInput.excavatorBackhoeInput.enabled)
				{
					bus.Write(DataBusKey.ExcavatorBoomInput, inputService.GetAxis(_machineryInput.excavatorBackhoeInput.boomId));
					bus.Write(DataBusKey.ExcavatorBucketInput, inputService.GetAxis(_machineryInput.excavatorBackhoeInput.bucketId));
					bus.Write(DataBusKey.ExcavatorSwingInput, inputService.GetAxis(_machineryInput.excavatorBackhoeInput.swingId));
					bus.Write(DataBusKey.ExcavatorStickInput, inputService.GetAxis(_machineryInput.excavatorBackhoeInput.stickId));
				}
			}
		}
	}
}
