/*
 * Publishes the motor grader's articulation, drawbar, circle, moldboard, steering and wheel-lean
 * positions, plus the normalized operator commands, on each Write. Drawbar shift, circle rotation,
 * steer, lean, articulation direction and bucket angle are rounded to two decimals and cast to
 * float, for example 12.347 to 12.35. Articulation, moldboard tip and side shift, and all the
 * commands pass through unchanged.
 */
namespace TellaDor.Services.Bus
{
    using System;
    using VehicleDynamics;

    public class GraderWriter : ComponentWriter<IGraderAGX, GraderWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.MotograderArticulationPosition, component.ArticulationValue);
            bus.Write(DataBusKey.MotograderDrawbarShiftPosition, (float)Math.Round(component.DrawbarShiftValue,2));
            bus.Write(DataBusKey.MotograderCirclePosition, (float)Math.Round(component.CircleRotationValue,2));
            bus.Write(DataBusKey.MotograderMolboardTipPosition, component.MoldboardTipValue);
            bus.Write(DataBusKey.MotograderMolboardSideShiftPosition, component.MoldboardSideShiftValue);
            bus.Write(DataBusKey.SteerPosition, (float)Math.Round(component.SteerValue,2));
            bus.Write(DataBusKey.WheelsLeanAngle, (float)Math.Round(component.LeanValue,2));
            bus.Write(DataBusKey.InputsBlocked, component.InputsBlocked);
            // ArticulationPositionNorm comes from ArticulationDirection, separate from the raw
            // ArticulationValue written first.
            bus.Write(DataBusKey.ArticulationPositionNorm, (float)Math.Round(component.ArticulationDirection,2));
            // BucketAngle fills BladeInclinationAngle, the same key DozerBladeWriter writes from
            // InclinationValue.
            bus.Write(DataBusKey.BladeInclinationAngle, (float)Math.Round(component.BucketAngle,2));
            
            bus.Write(DataBusKey.ArticulationInput, component.NormalizedArticulationCmd);
            bus.Write(DataBusKey.MolboardSideShiftInput, component.NormalizedMoldboardSideShiftSpeedCmd);
            bus.Write(DataBusKey.RightLiftCylinderInput, component.NormalizedRightLiftCylinderCmd);
            bus.Write(DataBusKey.LeftLiftCylinderInput, component.NormalizedLeftLiftCylinderCmd);
            bus.Write(DataBusKey.CircleRotationInput, component.NormalizedCircleRotationSpeedCmd);
        }

        public void Dispose()
        {
         
        }
    }
}
