/*
 * Publishes AguilonMode, swing and input blocking, bucket lock and IsoSaeMode on each Write;
 * IsoSaeMode is also written by ExcavatorAGXWriter and InputsBlocked by GraderWriter.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ExcavatorWriter: ComponentWriter<IExcavator, ExcavatorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.AguilonMode, component.AguilonMode);
            bus.Write(DataBusKey.SwingBlocked, component.SwingBlocked);
            bus.Write(DataBusKey.InputsBlocked, component.InputsBlocked);
            bus.Write(DataBusKey.LockedBucket, component.BucketLocked);
            bus.Write(DataBusKey.IsoSaeMode, component.IsoSaeMode);
        }

        public void Dispose()
        {
            
        }
    }
}
