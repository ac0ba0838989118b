/*
 * On each Update, writes pressedValue to slot axisId while the action's button is held, and 0
 * otherwise, so releasing the button clears the slot.
 */
namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	[Serializable]
	public class ButtonInput : BaseInputModule
	{
		[ActionIdProperty( typeof( RewiredActions ) )]
		public int inputActionId;
		[ConstPopup( typeof( InputData ) )]
		public int axisId;
		public int pressedValue = 1;

		public override void Update()
		{
			SetValue( axisId, IsButton( inputActionId ) ? pressedValue : 0 );
		}
	}
}
