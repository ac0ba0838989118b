namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	/// <summary>The throttle pedal of a vehicle: sets the input of its throttle.</summary>
	[Serializable]
	public class ThrotleInput : VehicleComponentInput<IVehicleThrotle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int throtleAxis = 26;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetThrotleInput( inputService.GetAxis( throtleAxis ) );
		}
	}
}
