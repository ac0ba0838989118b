/*
 * Publishes whether the excavator gearbox's rabbit mode is active under the RabbitMode bus key on
 * each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class GearExcavatorWriter : ComponentWriter<IGearboxExcavator, GearExcavatorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.RabbitMode, component.IsRabbitModeActive());
        }

        public void Dispose()
        {
            
        }
    }
}
