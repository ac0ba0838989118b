/*
 * Publishes whether the dumper throttle is locked, read from IsThrottleLocked, under the
 * LockedThrottle bus key on each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class DumperVPPLockThrottleWriter: ComponentWriter<IDumperVPPLockThrottle, DumperVPPLockThrottleWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LockedThrottle, component.IsThrottleLocked);
        }

        public void Dispose()
        {
            
        }
    }
}
