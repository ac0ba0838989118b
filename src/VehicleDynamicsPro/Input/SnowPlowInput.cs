namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class SnowPlowInput : VehicleComponentInput<ISnowPlow>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeUpId = 236;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeDownId = 237;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftBladeToTheLeftId = 238;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftBladeToTheRightId = 239;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightBladeToTheLeftId = 240;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightBladeToTheRightId = 241;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeControlId = 249;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int floatingModeId = 250;

		public override void Update()
		{
			if( !IsReady() )
				return;

			if( inputService.GetButtonDown( bladeControlId ) )
				component.EnableBladeControl( !component.BladeControlEnabled );
			if( inputService.GetButtonDown( floatingModeId ) )
				component.SetFloatingMode( !component.IsInFloatingMode );

			component.SetLiftInput( GetInput( bladeDownId, bladeUpId ) );
			component.SetTurnInput( GetInput( leftBladeToTheLeftId, leftBladeToTheRightId ), GetInput( rightBladeToTheLeftId, rightBladeToTheRightId ) );
		}

		private float GetInput( int negativeId, int positiveId )
		{
			return ( inputService.GetButton( positiveId ) ? 1 : 0 ) - ( inputService.GetButton( negativeId ) ? 1 : 0 );
		}
	}
}
