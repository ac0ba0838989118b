/*
 * Bus writer that publishes the steering component's current steer value on each Write call.
 */
namespace TellaDor.Services.Bus{
    public class SteerWriter : ComponentWriter<VehicleDynamics.ISteer, SteerWriter>, IBusWriter
    {
        public void Write(){
            bus.Write(DataBusKey.CurrentSteer, component.CurrentSteer);
        }

        public void Dispose(){
        }
    }
}
