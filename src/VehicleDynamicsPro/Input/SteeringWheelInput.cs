/*
 * Binds the steering wheel action to the steer axis of the input data through the shared axis
 * input.
 */
namespace VehicleDynamics.Input
{
	using System;
	using VehiclePhysics;

	[Serializable]
	public class SteeringWheelInput : AxisInput
	{
		public SteeringWheelInput()
		{
			inputActionId = RewiredActions.Vehicle_Wheel;
			axisId = InputData.Steer;
		}
	}
}
