/*
 * Ties the dumper's brake temperature to the fault. Break forces the brakes to the critical
 * temperature from the parameters asset. Events from the brakes mark the fault as broken or
 * repaired, and Dispose unsubscribes those handlers.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighBrakeTemperatureDumper : DumperBreakdown
	{
        [SerializeField]
        private DumperBrakesParametersScriptableObject brakesParameters;

        private IDumperBrakes dumperBrakes;
        
        public override ErrorLevel errorLevel => ErrorLevel.Level_2;
        
        public override Id Id => Id.HighBrakeTemperatureDumper; 

        public override string Locution =>"Temperatura alta de frenos";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            dumperBrakes = vehicle.GetInteriorComponent<IDumperBrakes>();
            // The method group base.Break is bound to DumperBreakdown.Break, so a high-temperature
            // report sets the flag without writing the critical temperature again.
            dumperBrakes.onHighBrakeTemperature += base.Break;
            dumperBrakes.onNormalBrakeTemperature += Repair;
        }

        public override void Break()
        {
            if(dumperBrakes == null)
                return;
            dumperBrakes.SetBrakesTemp(brakesParameters.tempCritical);
            base.Break();
        }

        public override void Repair()
        {
            // Repair leaves the brake temperature unchanged; only the flag and the events are
            // reset.
            if(dumperBrakes == null)
                return;
            base.Repair();
        }

        public override void Dispose()
        {
            if (dumperBrakes != null)
            {
                dumperBrakes.onHighBrakeTemperature -= base.Break;
                dumperBrakes.onNormalBrakeTemperature -= Repair;
            }
        }
	}
}
