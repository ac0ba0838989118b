/*
 * Each ready frame sets the grill dryer from its button's held state: true while held, false once
 * released.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class GrillsDryerInput : VehicleComponentInput<IGrillDryControl>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int grillsDryId = RewiredActions.Machinery_GrillsDry;

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetDryer( inputService.GetButton( grillsDryId ) );
		}
	}
}
