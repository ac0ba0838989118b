/*
 * Sets the vehicle's brake multiplier to 0 while broken and back to 1 on Repair. Setup also writes
 * 1, so the vehicle starts with full braking.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class UserVehicleHandBrakeFailure : Breakdown
	{
		public override Id Id => Id.HandBrakeFailure;

		public override string Locution => "Locution_1224";

		public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
		{
			base.Setup(userVehicle);
			userVehicle.SetBrakeMultiplier(1);
		}

		public override void Repair()
		{
			vehicle.SetBrakeMultiplier(1);
			base.Repair();
		}

		public override void Break()
		{
			vehicle.SetBrakeMultiplier(0);
			base.Break();
		}

	}
}
