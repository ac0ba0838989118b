/*
 * Level 3 dumper fault; its overrides only forward to the base, so it flips the flag and raises
 * events without acting on the vehicle.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowSteeringOilPressureDumper : DumperBreakdown
	{
        public override ErrorLevel errorLevel => ErrorLevel.Level_3;

        public override Id Id => Id.LowSteeringOilPressureDumper; 

        public override string Locution =>"Baja presión de aceite de dirección";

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
