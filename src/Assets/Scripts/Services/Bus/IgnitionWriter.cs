/*
 * Publishes the raw ignition status on each Write, plus Key1On, which is true for every status
 * except IgnitionState.Off.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class IgnitionWriter : ComponentWriter<IIgnitionController, IgnitionWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IgnitionKey, component.Status);
            bus.Write(DataBusKey.Key1On, component.Status != IgnitionState.Off);
        }

        public void Dispose()
        {
            
        }
    }
}
