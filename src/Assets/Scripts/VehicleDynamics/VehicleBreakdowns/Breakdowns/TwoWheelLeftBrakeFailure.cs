/*
 * Binds the motorcycle brake failure to the left brake torque, so Break scales that value and
 * Repair restores it.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class TwoWheelLeftBrakeFailure : MotorcycleBrakeFailure 
	{
		public override Id Id => Id.LeftBrakeFailure;

		public override string Locution => "Locution_1439";
		
		protected override float GetBrakeValue() => motorcycle.leftBrakeTorque;

        protected override void SetBrakeTorque(float newValue) => motorcycle.leftBrakeTorque = newValue;
	}
}
