/*
 * On each physics step it reads a belt button and two key buttons. An unfastened belt blocks
 * ignition through the blocker component, and the key buttons are turned into an ignition state
 * for the ignition controller.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	
	[Serializable]
	public class BeltBlocksIgnitionInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int key1Button = 30;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int key2Button = 31;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int belt = 32;

		protected IIgnitionController ignitionController;
		protected IIgnitionControllerWithBlocker ignitionControllerWithBlocker;

		public override void Init( IVehicle v, IInputService inputService )
		{
			base.Init( v, inputService );
			ignitionController = v.GetInteriorComponent<IIgnitionController>();
			ignitionControllerWithBlocker = v.GetInteriorComponent<IIgnitionControllerWithBlocker>();
		}

		public override void FixedUpdate()
		{
			var beltState = inputService.GetButton( belt );
			// This module passes itself as the blocking source, with blocked true whenever the
			// belt button is not held.
			ignitionControllerWithBlocker.SetBlocked( this, !beltState );

			IgnitionState status = GetKeyStatus();
			ignitionController.SetKeyStatus( status );
		}

		protected IgnitionState GetKeyStatus()
		{
			var keyExtractInput = inputService.GetButton( key1Button );
			var ignitionInput = inputService.GetButton( key2Button );
			// Key1 released gives Off whatever key2 does. Key1 held with key2 released gives
			// Drive, and both held gives Ignite.
			if( !keyExtractInput ) return IgnitionState.Off;
			if( !ignitionInput ) return IgnitionState.Drive;
			return IgnitionState.Ignite;
		}
	}
}
