/*
 * Empties the vehicle's battery on Break and fills it completely on Repair. The battery found in
 * Setup is used without a null check.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowBatteryFailure : Breakdown
	{
		private IBattery _battery;
		public override void Setup(TellaDor.Vehicles.IUserVehicle usrVehicle)
		{
			base.Setup(usrVehicle);
			_battery = vehicle.GetInteriorComponent<IBattery>();
		}
		
		public override void Break()
		{
			_battery.SetEmpty();
			base.Break();
		}
		
		public override void Repair()
		{
			_battery.SetFull();
			base.Repair();
		}

		public override Id Id => Id.LowBatteryFailure;
		
		public override string Locution => "Locution_2262";
	}
}
