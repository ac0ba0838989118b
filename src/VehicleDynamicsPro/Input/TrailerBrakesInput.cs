namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	/// <summary>The trailer's brake lever: sets the trailer brake of the vehicle's input.</summary>
	[Serializable]
	public class TrailerBrakesInput : VehicleComponentInput<IVehicleInput>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int trailerBrakeId = 119;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetTrailerBrake( inputService.GetAxis( trailerBrakeId ) );
		}
	}
}
