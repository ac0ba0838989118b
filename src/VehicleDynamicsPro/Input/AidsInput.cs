/*
 * Toggles the vehicle's driving aids from buttons: on the frame its button goes down, ABS, ASR,
 * ESP or the differential lock flips on the aids component. Holding a button toggles only once,
 * several aids can flip in the same frame, and nothing runs before IsReady.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class AidsInput : VehicleComponentInput<IAids>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int absId = RewiredActions.Special_Systems_ABS;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int asrId = RewiredActions.Special_Systems_ASR;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int espId = RewiredActions.Special_Systems_ESP;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int differentialLockId = RewiredActions.Special_Systems_DifferentialLock;

		public override void Update()
		{
			if( !IsReady() )
				return;

			if( inputService.GetButtonDown( absId ) )
				component.ToggleAbs();
			if( inputService.GetButtonDown( asrId ) )
				component.ToggleAsr();
			if( inputService.GetButtonDown( espId ) )
				component.ToggleEsp();
			if( inputService.GetButtonDown( differentialLockId ) )
				component.ToggleDifferentialLock();
		}
	}
}
