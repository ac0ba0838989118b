/*
 * Writes the front and rear brake values and, under StopBrake, whether the brakes report
 * IsBlocked, in that order on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BrakesWriter : ComponentWriter<IVehicleBrakes, BrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.FrontBrake, component.FrontBrake);
            bus.Write(DataBusKey.RearBrake, component.RearBrake);
            bus.Write(DataBusKey.StopBrake, component.IsBlocked);
        }

        public void Dispose()
        {
        }
    }
}
