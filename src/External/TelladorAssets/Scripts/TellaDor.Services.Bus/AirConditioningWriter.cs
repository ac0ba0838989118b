/*
 * Mirrors the four air levers, the air switch and the fan speed from an IAirConditioning component
 * onto bus keys of matching names each time Write is called.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AirConditioningWriter : ComponentWriter<IAirConditioning, AirConditioningWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.AirLever1, component.AirLever1);
            bus.Write(DataBusKey.AirLever2, component.AirLever2);
            bus.Write(DataBusKey.AirLever3, component.AirLever3);
            bus.Write(DataBusKey.AirLever4, component.AirLever4);
            bus.Write(DataBusKey.AirSwitch, component.AirSwitch);
            bus.Write(DataBusKey.FanSpeed, component.FanSpeed);
        }

        public void Dispose()
        {

        }
    }
}
