/*
 * Once ready, it turns button presses into gearbox commands: gear up and down, N, R and forward
 * modes, and progressive gear up and down.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	[Serializable]
	public class XEGearComponentInput : VehicleComponentInput<IXEGearbox>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearUpId = 222;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearDownId = 223;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearRId = 91;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearNId = 92;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int gearDId = 93;

		[ActionIdProperty( typeof( RewiredActions ) )]
		public int proggresiveGearUpId = 586;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int proggresiveGearDownId = 587;
		 
		public override void Update()
		{
			if( !IsReady() )
				return;

			// Every check is independent and fires only on the press frame. Presses in the same
			// frame all run in this order: up, down, N, R, D, then the progressive changes.
			if( inputService.GetButtonDown( gearUpId ) )
				component.GearUp();
			if( inputService.GetButtonDown( gearDownId ) )
				component.GearDown();
			if( inputService.GetButtonDown( gearNId ) )
				component.SetNMode();
			if( inputService.GetButtonDown( gearRId ) )
				component.SetRMode();
			// The D button selects the gearbox's forward mode.
			if( inputService.GetButtonDown( gearDId ) )
				component.SetFMode();
			if( inputService.GetButtonDown( proggresiveGearUpId ) )
				component.ProgressiveGearUp();
			if( inputService.GetButtonDown( proggresiveGearDownId ) )
				component.ProgressiveGearDown();
		}
	}
}
