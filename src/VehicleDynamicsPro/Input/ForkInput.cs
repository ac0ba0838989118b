namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class ForkInput : VehicleComponentInput<IFork>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int liftId = 305;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tiltId = 306;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sideShiftId = 307;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardShiftId = 308;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tinesPointsId = 318;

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
