/*
 * Once the module is ready, passes the throttle axis value to the vehicle's throttle component
 * every update, with no scaling or dead zone.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class ThrotleInput : VehicleComponentInput<IVehicleThrotle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int throtleAxis = RewiredActions.Vehicle_Throttle;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetThrotleInput( inputService.GetAxis( throtleAxis ) );
		}
	}
}
