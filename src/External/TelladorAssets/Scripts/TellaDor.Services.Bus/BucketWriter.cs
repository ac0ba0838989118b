/*
 * Publishes whether the AGX bucket is in its unloading position, under IsUnloadingPosition, each
 * time Write runs.
 */
using VehicleDynamics.AGX;

namespace TellaDor.Services.Bus
{
    public class BucketWriter : ComponentWriter<IBucket, BucketWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IsUnloadingPosition, component.IsUnloadingPosition);
        }

        public void Dispose()
        {

        }
    }
}
