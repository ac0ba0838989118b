/*
 * Publishes rabbit and turtle mode as complementary flags from one boolean, so exactly one of the
 * two keys is true after each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class RabbitTurtleComponentWriter : ComponentWriter<IRabbitTurtleComponent, RabbitTurtleComponentWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.RabbitMode, component.IsRabbitModeActive);
            bus.Write(DataBusKey.TurtleMode, !component.IsRabbitModeActive);
        }

        public void Dispose()
        {

        }
    }
}
