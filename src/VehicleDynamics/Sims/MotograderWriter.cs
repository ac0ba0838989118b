/*
 * Publishes the motor grader's articulation, drawbar shift, circle, moldboard tip, side shift and
 * steering positions, all read as normalized values, plus its inputs-blocked flag, to the bus on
 * each Write.
 */
using PLUME.Sim.Components;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
	public class MotograderWriter : ComponentWriter<IMotograder, MotograderWriter>, IBusWriter
	{
		public void Write()
		{
			bus.Write(DataBusKey.MotograderArticulationPosition, component.ArticulationNormalizedPosition);
			bus.Write(DataBusKey.MotograderDrawbarShiftPosition, component.DrawbarShiftNormalizedPosition);
			bus.Write(DataBusKey.MotograderCirclePosition, component.CircleNormalizedPosition);
			bus.Write(DataBusKey.MotograderMolboardTipPosition, component.MolboardTipNormalizedPosition);
			bus.Write(DataBusKey.MotograderMolboardSideShiftPosition, component.MoldboardSideShiftNormalizedPosition);
			bus.Write(DataBusKey.SteerPosition, component.SteerNormalizedPosition);
			// RipperWriter writes this same InputsBlocked key from its own component.
			bus.Write(DataBusKey.InputsBlocked, component.InputsBlocked);
		}

		public void Dispose()
		{
		}
	}
}
