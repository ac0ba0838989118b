/*
 * Publishes the dead-man pedal component's IsDead flag to the data bus under DeadmanPedal on each
 * Write call.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class DeadmanPedalWriter : ComponentWriter <IDeadMan, DeadmanPedalWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DeadmanPedal, component.IsDead);
        }

        public void Dispose()
        {
            
        }
    }
}
