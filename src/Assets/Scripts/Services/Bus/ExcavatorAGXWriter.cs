/*
 * Publishes the AGX excavator's normalized boom, bucket, swing and stick speed commands, the
 * matching joint values, bucket angle and difference measures, and the hydraulic lock and ISO/SAE
 * mode flags on each Write. All values pass through without rounding.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class ExcavatorAGXWriter : ComponentWriter<IExcavatorAGX, ExcavatorAGXWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.ExcavatorBoomInput, component.NormalizedBoomSpeedCmd);
            bus.Write(DataBusKey.ExcavatorBucketInput, component.NormalizedBucketSpeedCmd);
            bus.Write(DataBusKey.ExcavatorSwingInput, component.NormalizedSwingSpeedCmd);
            bus.Write(DataBusKey.ExcavatorStickInput, component.NormalizedStickSpeedCmd);
            bus.Write(DataBusKey.ExcavatorBucket, component.BucketValue);
            bus.Write(DataBusKey.Swing, component.SwingValue);
            // StickValue goes to the Arm key; ExcavatorBackhoeWriter writes the same Arm, Swing,
            // ExcavatorBoom and ExcavatorBucket keys.
            bus.Write(DataBusKey.Arm, component.StickValue);
            bus.Write(DataBusKey.ExcavatorBoom, component.BoomValue);
            bus.Write(DataBusKey.BucketHorizAngle, component.BucketHorizAngle);
            bus.Write(DataBusKey.BucketPositionDif, component.BucketPositionDif);
            bus.Write(DataBusKey.BucketDistanceDif, component.BucketDistanceDif);
            // HydraulicLockWriter also writes this key from its own component.
            bus.Write(DataBusKey.HydraulicLock, component.HydraulicLock);
            bus.Write(DataBusKey.IsoSaeMode, component.IsoSaeMode);
        }

        public void Dispose()
        {
            
        }
    }
}
