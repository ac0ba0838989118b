/*
 * Feeds the throttle component from either the pedal axis or the hand accelerator, whichever is
 * higher.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using UnityEngine;

	[Serializable]
	public class TwoThrottleModesInput : VehicleComponentInput<IVehicleThrotle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int throttleAxis = RewiredActions.Vehicle_Throttle;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int handAcceleratorId = RewiredActions.Machinery_HandAccelerator;

		public override void Update()
		{
			if( !IsReady() )
				return;

			// The larger axis wins: a hand accelerator at 0.4 and a pedal at 0.7 give 0.7, and the
			// pedal at 0 gives 0.4. The hand setting acts as a floor under the pedal.
			component.SetThrotleInput( Mathf.Max( inputService.GetAxis( throttleAxis ), inputService.GetAxis( handAcceleratorId ) ) );
		}
	}
}
