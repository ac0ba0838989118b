/*
 * Publishes the hydraulic lock state under HydraulicLock, the same key ExcavatorAGXWriter writes
 * from its own component.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class HydraulicLockWriter : ComponentWriter<IHydraulicLock, HydraulicLockWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HydraulicLock, component.IsLocked);
        }

        public void Dispose()
        {
            
        }
    }
}
