/*
 * Publishes the battery fill rate and, under LowBatteryFailure, the result of IsEmpty, so the
 * failure flag follows the empty check.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BatteryWriter : ComponentWriter<IBattery, BatteryWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BatteryLevel, component.FillRate);
            bus.Write(DataBusKey.LowBatteryFailure, component.IsEmpty());
        }

        public void Dispose()
        {

        }
    }
}
