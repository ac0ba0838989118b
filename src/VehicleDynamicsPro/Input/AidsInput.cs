namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class AidsInput : VehicleComponentInput<IAids>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int absId = 64;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int asrId = 65;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int espId = 66;
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int differentialLockId = 67;

		public override void Update()
		{
			if( !IsReady() )
				return;

			if( inputService.GetButtonDown( absId ) )
				component.ToggleAbs();
			if( inputService.GetButtonDown( asrId ) )
				component.ToggleAsr();
			if( inputService.GetButtonDown( espId ) )
				component.ToggleEsp();
			if( inputService.GetButtonDown( differentialLockId ) )
				component.ToggleDifferentialLock();
		}
	}
}
