/*
 * Publishes vehicle roll, pitch, their maxima and grade on each Write. Pitching is rounded to
 * three decimals and grade to two before the float cast, so 4.5678 goes out as 4.568 and 4.57;
 * roll and maxima pass through.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class InclinometerWriter : ComponentWriter<IInclinometer, InclinometerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Rolling, component.Rolling);
            bus.Write(DataBusKey.Pitching, (float)Math.Round(component.Pitching,3));
            bus.Write(DataBusKey.MaxRolling, component.MaxRolling);
            bus.Write(DataBusKey.MaxPitching, component.MaxPitching);
            bus.Write(DataBusKey.InclinometerGrade, (float)Math.Round(component.Grade,2));
         }

        public void Dispose()
        {
            
        }
    }
}
