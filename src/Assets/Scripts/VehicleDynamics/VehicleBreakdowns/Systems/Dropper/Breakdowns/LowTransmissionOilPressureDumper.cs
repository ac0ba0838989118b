/*
 * Level 3 dumper fault whose overrides just call the base, so only the flag changes and the break,
 * repair and level events are raised.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowTransmissionOilPressureDumper : DumperBreakdown
	{
        public override ErrorLevel errorLevel => ErrorLevel.Level_3;

        public override Id Id => Id.LowTransmissionOilPressureDumper; 

        public override string Locution =>"Baja presión de aceite de transmisión";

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
