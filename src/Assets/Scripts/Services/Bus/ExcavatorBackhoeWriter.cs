/*
 * Publishes the backhoe's boom, bucket, arm and swing positions on each Write, using the same four
 * keys that ExcavatorAGXWriter fills from its joint values.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class ExcavatorBackhoeWriter : ComponentWriter<IExcavator, ExcavatorBackhoeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.ExcavatorBoom, component.BoomPosition);
            bus.Write(DataBusKey.ExcavatorBucket, component.BucketPosition);
            bus.Write(DataBusKey.Arm, component.ArmPosition);
            bus.Write(DataBusKey.Swing, component.SwingPosition);
        }

        public void Dispose()
        {
            
        }
    }
}
