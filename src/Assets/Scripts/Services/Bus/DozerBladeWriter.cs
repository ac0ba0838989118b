/*
 * Copies the dozer blade's positions, normalized speed commands, load fraction and inclination to
 * the data bus on each Write. Only DeadLoadAverage is rounded, to two decimals, then cast to
 * float; for example 0.4567 becomes 0.46. The other values pass through unchanged.
 */
namespace TellaDor.Services.Bus
{
    using System;
    using VehicleDynamics;

    public class DozerBladeWriter : ComponentWriter<IDozerBlade, DozerBladeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.BladeLift, component.LiftValue);
            bus.Write(DataBusKey.BladeTilt, component.TiltValue);
            bus.Write(DataBusKey.BladeRotation, component.RotationValue);
            bus.Write(DataBusKey.BladeLiftInput, component.NormalizedBladeLiftSpeedCmd);
            bus.Write(DataBusKey.BladeTiltInput, component.NormalizedBladeTiltSpeedCmd);
            bus.Write(DataBusKey.BladeRotationInput, component.NormalizedBladeRotationSpeedCmd);
            bus.Write(DataBusKey.CargoFillRate, component.DeadLoadFraction);
            bus.Write(DataBusKey.BladeInclinationAngle, component.InclinationValue);
            bus.Write(DataBusKey.DeadLoadAverage, (float)Math.Round(component.DeadLoadAverage,2));
        }

        public void Dispose()
        {
            
        }
    }
}
