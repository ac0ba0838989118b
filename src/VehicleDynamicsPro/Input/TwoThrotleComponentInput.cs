/*
 * Once ready, it takes the larger of the foot and hand accelerator axes each frame. For example,
 * foot 0.3 and hand 0.6 give 0.6, so the hand lever sets a floor that the foot pedal can exceed
 * but not lower.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;
	using UnityEngine;

	
	[Serializable]
	public class TwoThrotleComponentInput : VehicleComponentInput<IThrotle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int ThrotleAxis = 26;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int HandAcceleratorId = 278;

		public override void Update()
		{
			if( !IsReady() )
				return;

			var inputFootAccelerator = inputService.GetAxis( ThrotleAxis );
			var inputHandAccelerator = inputService.GetAxis( HandAcceleratorId );
			var input = Mathf.Max( inputFootAccelerator, inputHandAccelerator );

			component.NormalizedThrotle = input;
		}
	}
}
