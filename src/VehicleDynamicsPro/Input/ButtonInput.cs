namespace VehicleDynamics.Input
{
	using System;
	using Rewired;
	using VehiclePhysics;

	/// <summary>A button action that sets an entry of the input channel of the vehicle's physics: the pressed value while held, 0 otherwise.</summary>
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
