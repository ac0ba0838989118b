/*
 * Turns two held key buttons into an ignition state and sends it to the vehicle's ignition
 * controller on every fixed update.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using TellaDor.Services;

	[Serializable]
	public class VehicleKeyInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int key1Button = RewiredActions.Vehicle_Key1;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int key2Button = RewiredActions.Vehicle_Key2;

		protected IIgnitionController ignitionController;

		protected bool Key1IsPressed => inputService.GetButton( key1Button );

		public override void Init( IVehicle v, IInputService inputService )
		{
			base.Init( v, inputService );
			// Init must run before FixedUpdate, which uses this controller without a null check.
			ignitionController = v.GetInteriorComponent<IIgnitionController>();
		}

		public override void FixedUpdate()
		{
			ignitionController.SetKeyStatus( GetKeyStatus() );
		}

		/// <summary>
		/// With key1 released the state is Off, whatever key2 is. Key1 alone gives Drive, and both
		/// keys give Ignite.
		/// </summary>
		protected IgnitionState GetKeyStatus()
		{
			if( !Key1IsPressed ) return IgnitionState.Off;
			if( !inputService.GetButton( key2Button ) ) return IgnitionState.Drive;
			return IgnitionState.Ignite;
		}
	}
}
