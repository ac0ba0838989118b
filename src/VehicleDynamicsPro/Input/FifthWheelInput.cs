namespace VehicleDynamics.Input
{
	using System;
	using Rewired;

	[Serializable]
	public class FifthWheelInput : VehicleComponentInput<IFifthWheel>
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int fifthWheelId = 124;

		public override void Update()
		{
			if( IsReady() && inputService.GetButtonDown( fifthWheelId ) )
				component.SetState( !component.IsCoupled );
		}
	}
}
