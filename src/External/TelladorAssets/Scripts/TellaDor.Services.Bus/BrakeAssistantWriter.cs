/*
 * Publishes the brake assistant's current state under BrakeAssistantStatus and its current mode
 * under BrakeAssistantMode on each Write call.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BrakeAssistantWriter : ComponentWriter<IBrakeAssistantDevice, BrakeAssistantWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BrakeAssistantStatus, component.CurrentState);
            bus.Write(DataBusKey.BrakeAssistantMode, component.CurrentMode);
        }

        public void Dispose()
        {

        }
    }
}
