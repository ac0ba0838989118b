/*
 * Picks the excavator priority mode each ready frame. The first configured button held, in list
 * order, selects the mode stored as its value; with none held, the component's current mode is
 * kept. The chosen mode is always sent together with the swing, boom and arm axes.
 */
namespace VehicleDynamics.Input
{
	using System;
	using System.Collections.Generic;
	using Rewired;

	[Serializable]
	public class ExcavatorPriorityModesInput : VehicleComponentInput<IExcavatorPriorityModes>
	{
		public List<InputToValue> modes = new List<InputToValue>();
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int swingId = RewiredActions.Machinery_Swing;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int boomId = RewiredActions.Machinery_Boom;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int armId = RewiredActions.Machinery_Stick;

		public override void Update()
		{
			if( !IsReady() )
				return;

			ExcavatorPriorityModes.Mode mode = component.PriorityMode;
			foreach( InputToValue input in modes )
			{
				if( inputService.GetButton( input.actionId ) )
				{
					mode = (ExcavatorPriorityModes.Mode)input.value;
					break;
				}
			}

			component.SetPriorityMode( mode, inputService.GetAxis( swingId ), inputService.GetAxis( boomId ), inputService.GetAxis( armId ) );
		}
	}
}
