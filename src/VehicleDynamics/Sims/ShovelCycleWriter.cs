/*
 * Reports shovel loading statistics to the bus: first the running averages and counters, then
 * details of the current truck cycle and its latest subcycle. When there is no current cycle, or a
 * cycle has no subcycles, the matching keys are written as zero instead of being skipped.
 * WriteCycle and WriteEmptyCycle each end by writing the subcycle keys, so every Write call covers
 * the same full set of keys.
 */
using System.Linq;
using PLUME;
using PLUME.Sim.Components;
using VehicleDynamics.ComponentBasedModel;

namespace TellaDor.Services.Bus
{
	public class ShovelCycleWriter : ComponentWriter<IShovelCycle, ShovelCycleWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.AVGTruckTime, component.AVGTruckTime);
			bus.Write(DataBusKey.AVGCycleTime, component.AVGCycleTime);
			bus.Write(DataBusKey.AVGTruckLoad, component.AVGTruckLoad);
			bus.Write(DataBusKey.AVGTruckDistance, component.AVGTruckDistance);
			bus.Write(DataBusKey.TotalSubcyclesCounter, component.TotalSubcyclesCounter);
			bus.Write(DataBusKey.CargosMoved, component.CargosMoved);
			ShovelLoadCycle currentLoadCycle = component.CurrentLoadCycle;
			if (currentLoadCycle != null)
			{
				WriteCycle(currentLoadCycle);
			}
			else
			{
				WriteEmptyCycle();
			}
		}

		private void WriteCycle(ShovelLoadCycle cycle)
		{
			bus.Write(DataBusKey.TruckNum, cycle.TruckNum);
			bus.Write(DataBusKey.TruckLoad, cycle.TruckLoad);
			bus.Write(DataBusKey.TruckUnloads, cycle.TruckUnloads);
			bus.Write(DataBusKey.TruckTime, cycle.TruckTime);
			bus.Write(DataBusKey.TruckDistance, cycle.TruckDistance);
			// LastOrDefault returns null when shovelCycle holds no subcycles, which leads to the
			// zero-filled branch.
			ShovelLoadCycle.LoadSubcycle loadSubcycle = cycle.shovelCycle.LastOrDefault();
			if (loadSubcycle != null)
			{
				WriteSubcycle(loadSubcycle);
			}
			else
			{
				WriteEmptySubcycle();
			}
		}

		private void WriteSubcycle(ShovelLoadCycle.LoadSubcycle subCycle)
		{
			bus.Write(DataBusKey.CycleNum, subCycle.CycleNum);
			bus.Write(DataBusKey.CycleLoad, subCycle.CycleLoad);
			bus.Write(DataBusKey.CyclePercentLoad, subCycle.CyclePercentLoad);
			bus.Write(DataBusKey.CycleTime, subCycle.CycleTime);
			bus.Write(DataBusKey.CycleDistance, subCycle.CycleDistance);
			bus.Write(DataBusKey.CycleSecurityErrors, subCycle.SecurityErrors);
			bus.Write(DataBusKey.CycleEfficiencyErrors, subCycle.EfficiencyErrors);
		}

		/// <summary>
		/// Zeroes the truck keys and then the subcycle keys, matching the key set that WriteCycle
		/// covers.
		/// </summary>
		private void WriteEmptyCycle()
		{
			bus.Write(DataBusKey.TruckNum, 0);
			bus.Write(DataBusKey.TruckLoad, 0);
			bus.Write(DataBusKey.TruckUnloads, 0);
			bus.Write(DataBusKey.TruckTime, 0);
			bus.Write(DataBusKey.TruckDistance, 0);
			WriteEmptySubcycle();
		}

		private void WriteEmptySubcycle()
		{
			bus.Write(DataBusKey.CycleNum, 0);
			bus.Write(DataBusKey.CycleLoad, 0);
			bus.Write(DataBusKey.CyclePercentLoad, 0);
			bus.Write(DataBusKey.CycleTime, 0);
			bus.Write(DataBusKey.CycleDistance, 0);
			bus.Write(DataBusKey.CycleSecurityErrors, 0);
			bus.Write(DataBusKey.CycleEfficiencyErrors, 0);
		}

		public void Dispose()
		{
		}
	}
}
