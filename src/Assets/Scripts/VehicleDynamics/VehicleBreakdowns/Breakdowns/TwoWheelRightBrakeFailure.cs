/*
 * Binds the motorcycle brake failure to the right brake torque, so that value is scaled on Break
 * and restored on Repair.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class TwoWheelRightBrakeFailure : MotorcycleBrakeFailure
	{
		public override Id Id => Id.RightBrakeFailure;

		public override string Locution => "Locution_1438";
		
		protected override float GetBrakeValue() => motorcycle.rightBrakeTorque;

        protected override void SetBrakeTorque(float newValue) => motorcycle.rightBrakeTorque = newValue;
	}
}
