namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class SimpleGearInput : VehicleComponentInput<IGearbox>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearUpId = 222;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearDownId = 223;

		public override void Update()
		{
			if( !IsReady() )
				return;

			if( inputService.GetButtonDown( gearUpId ) )
				component.ShiftManualGear( 1 );
			if( inputService.GetButtonDown( gearDownId ) )
				component.ShiftManualGear( -1 );
		}
	}
}
