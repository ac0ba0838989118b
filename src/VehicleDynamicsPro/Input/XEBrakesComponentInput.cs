/*
 * Once ready, it copies the brake axis to NormalizedBrake each frame. The parking brake follows
 * whether its button is held.
 */
namespace VehicleDynamics.Input
{
	using System;

	using Rewired;
	using TellaDor.Services;

	[Serializable]
	public class XEBrakesComponentInput : VehicleComponentInput<IXEBrakes>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int BrakeAxis;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int ParkingBrakeId = 468;

		/// <summary>
		/// Adds nothing to the base lookup of the brakes component.
		/// </summary>
		public override void Init( IVehicle v, IInputService input )
		{
			base.Init( v, input );
		}
		 
		public override void Update()
		{
			if( !isReady )
				return;

			component.NormalizedBrake = inputService.GetAxis( BrakeAxis );
			component.ParkingBrake = inputService.GetButton( ParkingBrakeId );
		}
	}
}
