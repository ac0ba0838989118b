/*
 * Publishes the dumper brake component's state on each Write: oil temperatures, retarder mode,
 * status and speed, emergency, engine, mechanical and load-dump brakes, and the anti-rollback
 * flag. Both oil temperature values are rounded to two decimals and cast to float, so 85.237 is
 * sent as 85.24; the rest go out as read.
 */
using System;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class DumperBrakesWriter : ComponentWriter<IDumperBrakes, DumperBrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BrakeOilTemp, (float)Math.Round(component.BrakeOilTemp,2));
            bus.Write(DataBusKey.BrakeOilTempNorm, (float)Math.Round(component.BrakeOilTempNorm,2));
            bus.Write(DataBusKey.AutoRetarderMode, component.AutoRetarderMode);
            bus.Write(DataBusKey.EmergencyBrake, component.EmergencyBrake);
            bus.Write(DataBusKey.ManualRetarder, component.RetarderBrake);
            bus.Write(DataBusKey.LoadDumpBrake, component.LoadBrakeEnabled);
            bus.Write(DataBusKey.ARCSpeed, component.ARCSpeed); 
            bus.Write(DataBusKey.AutoRetarderStatus, component.AutoRetarderStatus);
            bus.Write(DataBusKey.EngineBrake, component.EngineBrake);
            bus.Write(DataBusKey.BrakeMec, component.BrakeMec);
            bus.Write(DataBusKey.AntiRollOn, component.AntiRollBackEnabled);
        }

        public void Dispose()
        {
            
        }
    }
}
