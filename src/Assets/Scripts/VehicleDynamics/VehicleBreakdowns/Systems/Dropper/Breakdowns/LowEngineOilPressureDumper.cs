/*
 * Level 3 dumper fault that only forwards Break and Repair to the base, changing the flag and
 * raising events with no effect on the vehicle.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowEngineOilPressureDumper : DumperBreakdown
	{
        public override ErrorLevel errorLevel => ErrorLevel.Level_3;

        public override Id Id => Id.LowEngineOilPressureDumper; 

        public override string Locution =>"Baja presión de aceite del motor";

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
