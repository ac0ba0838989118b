/*
 * Drives a snow plow from buttons. Two presses toggle blade control and floating mode by reading
 * the component's current state. Held buttons become a lift input and one turn input per blade,
 * and these are sent again every frame.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class SnowPlowInput : VehicleComponentInput<ISnowPlow>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeUpId = RewiredActions.SnowPlow_Blade_Up;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeDownId = RewiredActions.SnowPlow_Blade_Down;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftBladeToTheLeftId = RewiredActions.SnowPlow_Turn_Left_Blade_To_The_Left;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int leftBladeToTheRightId = RewiredActions.SnowPlow_Turn_Left_Blade_To_The_Right;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightBladeToTheLeftId = RewiredActions.SnowPlow_Turn_Right_Blade_To_The_Left;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rightBladeToTheRightId = RewiredActions.SnowPlow_Turn_Right_Blade_To_The_Right;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int bladeControlId = RewiredActions.SnowPlow_Blade_Control;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int floatingModeId = RewiredActions.SnowPlow_Floating_Mode;

		public override void Update()
		{
			if( !IsReady() )
				return;

			// Each toggle sends the opposite of what the component reports now, so one press flips
			// the state once.
			if( inputService.GetButtonDown( bladeControlId ) )
				component.EnableBladeControl( !component.BladeControlEnabled );
			if( inputService.GetButtonDown( floatingModeId ) )
				component.SetFloatingMode( !component.IsInFloatingMode );

			// Lift is negative for down and positive for up. It is set every frame, so releasing
			// both buttons sends 0 and stops the blade.
			component.SetLiftInput( GetInput( bladeDownId, bladeUpId ) );
			component.SetTurnInput( GetInput( leftBladeToTheLeftId, leftBladeToTheRightId ), GetInput( rightBladeToTheLeftId, rightBladeToTheRightId ) );
		}

		/// <summary>
		/// Returns -1, 0 or +1. With the positive button held alone it gives 1 - 0 = 1; with both
		/// held they cancel to 0 - 0 = 0.
		/// </summary>
		private float GetInput( int negativeId, int positiveId )
		{
			return ( inputService.GetButton( positiveId ) ? 1 : 0 ) - ( inputService.GetButton( negativeId ) ? 1 : 0 );
		}
	}
}
