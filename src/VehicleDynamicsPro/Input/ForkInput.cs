/*
 * Each ready frame sends the fork's lift, tilt, side-shift and forward-shift axes straight to the
 * fork component. The tines button goes as its held state, so the tines command is true on every
 * frame it is down, not just on the press. Defaults share the LogSim actions with the lifter
 * input.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class ForkInput : VehicleComponentInput<IFork>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int liftId = RewiredActions.LogSim_Lift;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tiltId = RewiredActions.LogSim_Tilt;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sideShiftId = RewiredActions.LogSim_SideShift;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardShiftId = RewiredActions.LogSim_ForwardShift;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tinesPointsId = RewiredActions.LogSim_TinesPoints;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetLiftInput( inputService.GetAxis( liftId ) );
			component.SetTiltInput( inputService.GetAxis( tiltId ) );
			component.SetSideShifter( inputService.GetAxis( sideShiftId ) );
			component.SetForwardShifter( inputService.GetAxis( forwardShiftId ) );
			component.SetTinesPoint( inputService.GetButton( tinesPointsId ) );
		}
	}
}
