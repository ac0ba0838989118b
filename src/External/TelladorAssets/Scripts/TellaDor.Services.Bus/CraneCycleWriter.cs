/*
 * Publishes the crane's current work cycle: its id plus load, load travel time, average RPM,
 * average load percentage and average load height, each rounded to two decimals.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace TellaDor.Services.Bus
{
    public class CraneCycleWriter : ComponentWriter<ICraneCycle, CraneCycleWriter>, IBusWriter
    {
        public void Write()
        {
            // CurrentCycle is read once so that all six values come from the same cycle object.
            CraneCycle currentCycle = component.CurrentCycle;
            bus.Write(DataBusKey.CraneCycleId, currentCycle.Id);
            bus.Write(DataBusKey.CraneCycleLoad, (float)Math.Round(currentCycle.Load, 2));
            bus.Write(DataBusKey.CraneCycleLoadTravelTime, (float)Math.Round(currentCycle.LoadTravelTime, 2));
            bus.Write(DataBusKey.CraneCycleAvgRpm, (float)Math.Round(currentCycle.AvgRpm, 2));
            bus.Write(DataBusKey.CraneCycleAvgLoadPercentage, (float)Math.Round(currentCycle.AvgLoadPercentage, 2));
            bus.Write(DataBusKey.CraneCycleAvgLoadHeight, (float)Math.Round(currentCycle.AvgLoadHeight, 2));
        }

        public void Dispose()
        {
        }
    }

}
