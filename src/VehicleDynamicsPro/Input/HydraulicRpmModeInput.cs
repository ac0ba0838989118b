/*
 * Each ready frame sends the RPM handle axis as the accelerator and the idle button's held state
 * to the component. It also passes the modes list to SetListValue, which hands selected values to
 * SetMode cast as HydraulicRPMControl.Mode.
 */
namespace VehicleDynamics.Input
{
	using System;
	using System.Collections.Generic;
	using Rewired;

	[Serializable]
	public class HydraulicRpmModeInput : VehicleComponentInput<IHydraulicRPMControl>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int rpmHandlerId = RewiredActions.Machinery_RpmHandler;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int idleModeId = RewiredActions.Machinery_IdleMode;
		public List<InputToValue> modes = new List<InputToValue>();

		public override void Update()
		{
			if( !IsReady() )
				return;

			component.SetAccelerator( inputService.GetAxis( rpmHandlerId ) );
			component.UpdateIdlingMode( inputService.GetButton( idleModeId ) );
			SetListValue( modes, mode => component.SetMode( (HydraulicRPMControl.Mode)mode ) );
		}
	}
}
