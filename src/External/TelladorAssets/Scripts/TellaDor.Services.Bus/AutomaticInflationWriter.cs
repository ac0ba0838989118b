/*
 * Copies the tire pressure emulator's state onto the bus. EnableSystem goes under InflationOn, and
 * each inflation preset or status value goes under the Inflation key with the same suffix. Dispose
 * has nothing to release because the writer holds only the references it was given at creation.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AutomaticInflationWriter : ComponentWriter<ITirePressureEmulatorComponent, AutomaticInflationWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.InflationOn, component.EnableSystem);
            bus.Write(DataBusKey.InflationRoad, component.InflationRoad);
            bus.Write(DataBusKey.InflationTrail, component.InflationTrail);
            bus.Write(DataBusKey.InflationSand, component.InflationSand);
            bus.Write(DataBusKey.InflationCritic, component.InflationCritic);
            bus.Write(DataBusKey.InflationBurst, component.InflationBurst);
            bus.Write(DataBusKey.InflationSpeed, component.InflationSpeed);
            bus.Write(DataBusKey.InflationLoad, component.InflationLoad);
            bus.Write(DataBusKey.InflationStandBy, component.InflationStandBy);
        }

        public void Dispose()
        {

        }
    }

}
