/*
 * Each frame, every configured button pressed that frame toggles the breakdown whose id it carries
 * as its value. The fix-all button's RepairAll call comes after the toggles, so it acts on the
 * result of that same frame.
 */
namespace VehicleDynamics.Input
{
	using System;
	using System.Collections.Generic;
	using Rewired;
	using VehicleDynamics.Breakdown;

	[Serializable]
	public class BreakdownInput : VehicleComponentInput<IBreakdownController>
	{
		public List<InputToValue> breakdowns = new List<InputToValue>();
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int fixAllId = RewiredActions.Breakdown_FixAll;

		public override void Update()
		{
			if( !IsReady() )
				return;

			foreach( InputToValue breakdown in breakdowns )
			{
				if( inputService.GetButtonDown( breakdown.actionId ) )
					component.Toogle( (Id)breakdown.value );
			}

			if( inputService.GetButtonDown( fixAllId ) )
				component.RepairAll();
		}
	}
}
