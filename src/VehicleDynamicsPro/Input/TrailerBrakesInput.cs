/*
 * Once ready, forwards the trailer brake axis value unchanged to the vehicle input component's
 * trailer brake every update.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class TrailerBrakesInput : VehicleComponentInput<IVehicleInput>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int trailerBrakeId = RewiredActions.Trailer_TrailerBrake;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetTrailerBrake( inputService.GetAxis( trailerBrakeId ) );
		}
	}
}
