/*
 * Sets the dumper brakes to the low temperature from the parameters asset on Break. Repair only
 * clears the flag and leaves the temperature as it is.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowBrakeTemperatureDumper : Breakdown
	{
        [SerializeField]
        private DumperBrakesParametersScriptableObject brakesParameters;
        
        private IDumperBrakes dumperBrakes;

        public override Id Id => Id.LowBrakeTemperatureDumper; 

        public override string Locution =>"Temperatura baja de frenos";

        public override void Setup(IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            dumperBrakes = vehicle.GetInteriorComponent<IDumperBrakes>();
        }

        public override void Break()
        {
            // Without dumper brakes, both calls return before the flag changes.
            if(dumperBrakes == null)
                return;
            dumperBrakes.SetBrakesTemp(brakesParameters.tempBaja);
            base.Break();
        }

        public override void Repair()
        {
            if(dumperBrakes == null)
                return;
            base.Repair();
        }
    }
}
