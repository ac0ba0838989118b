/*
 * Writes true under BackhoeMode only while the component's mode equals BackhoeModeType.back, and
 * false for every other mode.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BackhoeLoaderModeWriter : ComponentWriter<IBackhoeLoaderMode, BackhoeLoaderModeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BackhoeMode, component.BackhoeMode == BackhoeLoaderModeComponent.BackhoeModeType.back);
        }

        public void Dispose()
        {

        }
    }
}
