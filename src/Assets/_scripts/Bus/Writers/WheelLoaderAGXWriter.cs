/*
 * Bus writer that publishes the wheel loader's normalized boom and bucket commands, its boom and
 * bucket values, floating mode and input blocking state. It uses the same boom and bucket keys as
 * the non-AGX wheel loader writer.
 */
namespace TellaDor.Services.Bus
{
    public class WheelLoaderAGXWriter : ComponentWriter<VehicleDynamics.IWheelLoaderAGX, WheelLoaderAGXWriter>, IBusWriter
    {
        
        public void Write()
        {
            bus.Write(DataBusKey.LoaderBoomInput, component.NormalizedBoomSpeedCmd);
            bus.Write(DataBusKey.LoaderBucketInput, component.NormalizedBucketSpeedCmd);
            bus.Write(DataBusKey.WheelLoaderBoom, component.BoomValue);
            bus.Write(DataBusKey.WheelLoaderBucket, component.BucketValue);
            bus.Write(DataBusKey.FloatingMode, component.IsFloatingModeEnabled());
            bus.Write(DataBusKey.InputsBlocked, component.InputsBlocked);
        }

        public void Dispose(){}
    }
}
