namespace VehicleDynamics.Input
{
	using System;
	using VehiclePhysics;

	/// <summary>The steering wheel of a vehicle driven by its physics' input channel: the wheel's axis sets the steer entry.</summary>
	[Serializable]
	public class SteeringWheelInput : AxisInput
	{
		public SteeringWheelInput()
		{
			inputActionId = 28;
			axisId = InputData.Steer;
		}
	}
}
