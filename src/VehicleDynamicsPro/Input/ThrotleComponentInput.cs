/*
 * Copies the throttle axis into NormalizedThrotle each frame. Frames are skipped until IsReady,
 * which also requires the module to be enabled.
 */
namespace VehicleDynamics.Input
{
	using Rewired;
	using TellaDor.Services;
	using System;

	
	[Serializable]
	public class ThrotleComponentInput : VehicleComponentInput<IThrotle>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int ThrotleAxis = 26;

		public override void Update()
		{
			if( !IsReady() )
				return;

			var input = inputService.GetAxis( ThrotleAxis );
			
			component.NormalizedThrotle = input;
		}
	}
}
