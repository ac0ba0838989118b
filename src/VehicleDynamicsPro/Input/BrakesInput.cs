namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	/// <summary>The brake pedal of a vehicle driven by its physics' input channel: the pedal's axis sets the brake entry.</summary>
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
