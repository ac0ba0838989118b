namespace VehicleDynamics.Input
{
	using System;
	using VehiclePhysics;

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
