/*
 * Level 2 dumper fault whose overrides only forward to the base, so it changes the flag and raises
 * the break, repair and level events without touching the vehicle.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighTransmissionTemperatureDumper : DumperBreakdown
	{
        public override ErrorLevel errorLevel => ErrorLevel.Level_2;
        
        public override Id Id => Id.HighTransmissionTemperatureDumper; 

        public override string Locution =>"Alta temperatura de aceite de transmisión";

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
