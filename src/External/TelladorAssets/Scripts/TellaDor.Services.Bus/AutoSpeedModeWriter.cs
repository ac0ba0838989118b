/*
 * Publishes the active auto speed mode and whether a set speed is active; the component's
 * TargetSpeed goes under the key TargetSpeedInKmH.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AutoSpeedModeWriter : ComponentWriter<IAutoSpeedMode, AutoSpeedModeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.AutoSpeedMode, component.ActiveAutoSpeedMode);
            bus.Write(DataBusKey.IsSpeedSetActive, component.IsSpeedSetActive);
            bus.Write(DataBusKey.TargetSpeedInKmH, component.TargetSpeed);
        }

        public void Dispose()
        {

        }
    }
}
