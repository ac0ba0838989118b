/*
 * On each Update, reads the mapped action's axis, converts it with Float2ODBII and a 10000 factor,
 * and writes the integer into input slot axisId.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	[Serializable]
	public class AxisInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int inputActionId;
		[ConstPopup( typeof( InputData ) )]
		public int axisId;

		public override void Update()
		{
			SetValue( axisId, Utilities.Utils.Float2ODBII( GetInput(), 10000f ) );
		}

		protected virtual float GetInput()
		{
			return inputService.GetAxis( inputActionId );
		}
	}
}
