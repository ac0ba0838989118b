/*
 * Writes the brake axis into the brake input channel every frame, converted by Float2ODBII with a
 * factor of 10000; subclasses can override SetBrake to change this.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	[Serializable]
	public class BrakesInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int brakeAxis = RewiredActions.Vehicle_Brake;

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
