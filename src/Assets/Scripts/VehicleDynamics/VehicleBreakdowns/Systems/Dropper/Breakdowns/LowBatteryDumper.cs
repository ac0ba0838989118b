/*
 * Level 2S dumper fault with no effect on the vehicle; Break and Repair just forward to the base,
 * which flips the flag and raises its events.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowBatteryDumper : DumperBreakdown
	{
        public override ErrorLevel errorLevel => ErrorLevel.Level_2S;

        public override Id Id => Id.LowBatteryDumper; 

        public override string Locution =>"Bajo voltaje de batería";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
        }

        public override void Break()
        {
            base.Break();
        }

        public override void Repair()
        {
            base.Repair();
        }
    }
}
