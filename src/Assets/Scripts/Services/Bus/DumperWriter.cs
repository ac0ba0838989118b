/*
 * Publishes the dump body's position and mode flags on each Write. DumpPosition is rounded to
 * three decimals before the float cast, so 0.12346 is sent as 0.123; the flags and status pass
 * through unchanged.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DumperWriter : ComponentWriter<IDumper, DumperWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.DumpPosition, (float)Math.Round(component.DumpPosition,3));
            bus.Write(DataBusKey.FloatingMode, component.FloatingDump);
            bus.Write(DataBusKey.DumpFixed, component.FixedDump);
            bus.Write(DataBusKey.DumpUp, component.IsDumpGoingUp);
            bus.Write(DataBusKey.DumpDown, component.IsDumpGoingDown);
            bus.Write(DataBusKey.DumpStatus, component.DumpStatus);
        }

        public void Dispose()
        {
            
        }
    }
}
