namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class LifterComponentInput : VehicleComponentInput<ILifter>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int liftId = 305;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int tiltId = 306;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int sideShiftId = 307;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int forwardShiftId = 308;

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
