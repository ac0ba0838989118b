/*
 * Turns presses of two buttons into manual gear shifts of one step up or one step down on the
 * gearbox component.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class SimpleGearInput : VehicleComponentInput<IGearbox>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearUpId = RewiredActions.Gearbox_GearShiftUp;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearDownId = RewiredActions.Gearbox_GearShiftDown;

		public override void Update()
		{
			if( !IsReady() )
				return;

			// GetButtonDown fires once per press, so holding a button shifts one gear. Pressing
			// both in one frame shifts up and then down.
			if( inputService.GetButtonDown( gearUpId ) )
				component.ShiftManualGear( 1 );
			if( inputService.GetButtonDown( gearDownId ) )
				component.ShiftManualGear( -1 );
		}
	}
}
