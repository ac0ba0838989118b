namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	/// <summary>A sequential gear lever (motorcycles, scooters): each press shifts the gearbox one gear up or down.</summary>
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
