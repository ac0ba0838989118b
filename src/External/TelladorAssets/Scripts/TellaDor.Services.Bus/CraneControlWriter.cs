/*
 * Publishes the crane's control inputs, engine state, load figures, geometry, limit switches and
 * current cargo to the bus on each Write call. Most float values are rounded before writing:
 * inputs and measurements to three decimals, the three normalized values to two.
 */
using System;
using VehicleDynamics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Engines;

namespace TellaDor.Services.Bus
{
    public class CraneControlWriter : ComponentWriter<ICraneControlComponent, CraneControlWriter>, IBusWriter
    {
        public void Write()
        {
            // Math.Round returns a double here, so each result is cast back to float; for example,
            // 1.23456 is published as about 1.235.
            bus.Write(DataBusKey.CraneBoomTelescopicInput, (float)Math.Round(component.CraneBoomTelescopicInput, 3));
            bus.Write(DataBusKey.CraneBoomLiftInput, (float)Math.Round(component.CraneBoomLiftInput, 3));
            bus.Write(DataBusKey.CraneRotationInput, (float)Math.Round(component.CraneRotationInput, 3));
            bus.Write(DataBusKey.CraneHookLiftInput, (float)Math.Round(component.CraneHookLiftInput, 3));
            // Rabbit mode and RPM are read from the component's Engine rather than from the crane
            // itself, so the engine must be set whenever Write runs.
            bus.Write(DataBusKey.RabbitMode, component.Engine.RabbitMode);
            bus.Write(DataBusKey.RPM, component.Engine.Rpm());
            // The overload flags, limit switches and cargo id are written as they are, without
            // rounding.
            bus.Write(DataBusKey.CraneOverload, component.CurrentLoadOverload);
            bus.Write(DataBusKey.CraneCriticalOverload, component.CurrentLoadCriticalOverload);
            bus.Write(DataBusKey.CraneCurrentLoad, (float)Math.Round(component.CurrentLoadWithHookWeight, 3));
            bus.Write(DataBusKey.CraneCurrentLoadPercent, (float)Math.Round(component.CurrentLoadPercent, 3));
            bus.Write(DataBusKey.CraneMaxLoad, (float)Math.Round(component.MaxLoad, 3));
            bus.Write(DataBusKey.CraneLoadRadio, (float)Math.Round(component.LoadRadio, 3));
            bus.Write(DataBusKey.CraneBoomLength, (float)Math.Round(component.BoomLength, 3));
            bus.Write(DataBusKey.CraneBoomHeight, (float)Math.Round(component.BoomHeight, 3));
            bus.Write(DataBusKey.CraneHookHeight, (float)Math.Round(component.HookHeight, 3));
            bus.Write(DataBusKey.CraneWindedCable, (float)Math.Round(component.WindedCable, 3));
            bus.Write(DataBusKey.CraneLimitExtended, component.CraneLimitExtended);
            bus.Write(DataBusKey.CraneLimitSwitch, component.CraneLimitSwitch);
            bus.Write(DataBusKey.CraneCurrentCargoID, component.CargoID);
            bus.Write(DataBusKey.CraneCurrentCargoHeight, (float)Math.Round(component.CargoHeight, 3));

            // Normalized values keep two decimals, so 0.4567 is published as 0.46.
            bus.Write(DataBusKey.BoomAngleNormalized, (float)Math.Round(component.BoomAngleNormalized, 2));
            bus.Write(DataBusKey.HookHeightNormalized, (float)Math.Round(component.HookHeightNormalized, 2));
            bus.Write(DataBusKey.FirstArmNormalized, (float)Math.Round(component.FirstArmNormalized, 2));

        }

        public void Dispose()
        {

        }
    }

}
