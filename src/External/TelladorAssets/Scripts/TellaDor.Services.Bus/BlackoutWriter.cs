/*
 * Publishes the blackout flag suppressed while Dash is set: true only when Blackout is true and
 * Dash is false, otherwise false.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BlackoutWriter : ComponentWriter<IBlackout, BlackoutWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Blackout, component.Blackout && !component.Dash ? component.Blackout : false);
        }

        public void Dispose()
        {

        }
    }
}
