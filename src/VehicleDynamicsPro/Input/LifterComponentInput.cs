/*
 * Each ready frame copies the lift, tilt, side-shift and forward-shift axes into the lifter's
 * normalized speed commands, using the same default LogSim actions as the fork input. The
 * component therefore holds the current frame's axis readings.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class LifterComponentInput : VehicleComponentInput<ILifter>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int liftId = RewiredActions.LogSim_Lift;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tiltId = RewiredActions.LogSim_Tilt;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sideShiftId = RewiredActions.LogSim_SideShift;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardShiftId = RewiredActions.LogSim_ForwardShift;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.NormalizedLifterSpeedCmd = inputService.GetAxis( liftId );
			component.NormalizedTiltSpeedCmd = inputService.GetAxis( tiltId );
			component.NormalizedSideSpeedCmd = inputService.GetAxis( sideShiftId );
			component.NormalizedShiftSpeedCmd = inputService.GetAxis( forwardShiftId );
		}
	}
}
