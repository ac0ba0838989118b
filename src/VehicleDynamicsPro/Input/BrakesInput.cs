namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	[Serializable]
	public class BrakesInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int brakeAxis = 0;

		public override void Update()
		{
			SetBrake();
		}

		protected virtual void SetBrake()
		{
			SetValue( InputData.Brake, Utilities.Utils.Float2ODBII( inputService.GetAxis( brakeAxis ), 10000f ) );
		}
	}
}
