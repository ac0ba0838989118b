/*
 * Publishes the open-bucket and close-bucket pedal readings and the front bucket position, under
 * BucketOpening, for an excavator with an openable bucket on each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class ExcavatorLoaderWriter : ComponentWriter<IExcavatorOpenableBucket, ExcavatorLoaderWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.OpenBucketPedal, component.GetOpenBucketPedal());
            bus.Write(DataBusKey.CloseBucketPedal, component.GetCloseBucketPedal());
            bus.Write(DataBusKey.BucketOpening, component.FrontBucketPosition);
        }

        public void Dispose()
        {
            
        }
    }
}
