/*
 * Bus writer that publishes whether the throttle is locked on each Write call.
 */
namespace TellaDor.Services.Bus
{
	public class XEThrottleWriter : ComponentWriter<VehicleDynamics.IXEThrottle,XEThrottleWriter>, IBusWriter
	{
		public void Write()
		{
            bus.Write(DataBusKey.LockedThrottle, component.IsThrottleLocked);
		}

        public void Dispose(){
        }
    }
}
