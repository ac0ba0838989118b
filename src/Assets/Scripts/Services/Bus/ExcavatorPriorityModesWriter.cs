/*
 * Publishes the excavator's current PriorityMode value under the PriorityMode bus key each time
 * Write is called.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;
    
    public class ExcavatorPriorityModesWriter : ComponentWriter<IExcavatorPriorityModes, ExcavatorPriorityModesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.PriorityMode, component.PriorityMode);
        }

        public void Dispose()
        {

        }
    }
}
