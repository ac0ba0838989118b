/*
 * Publishes, for each of the front, longitudinal and rear differential locks, both whether the
 * lock is engaged and its raw lock input: six bus keys per Write call, engaged states first.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DifferentialLockWriter : ComponentWriter<IDifferentialLock, DifferentialLockWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DiffLockForward, component.FrontLockEngaged);
            bus.Write(DataBusKey.DiffLockLong, component.LongLockEngaged);
            bus.Write(DataBusKey.DiffLockRear, component.RearLockEngaged);
            bus.Write(DataBusKey.ForwardLockInput, component.ForwardLockInput);
            bus.Write(DataBusKey.LongLockInput, component.LongLockInput);
            bus.Write(DataBusKey.RearLockInput, component.RearLockInput);
        }

        public void Dispose()
        {

        }
    }
}
