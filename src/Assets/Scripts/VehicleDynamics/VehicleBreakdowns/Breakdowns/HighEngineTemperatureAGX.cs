/*
 * Forces the engine temperature to its maximum while broken, and on Repair writes back the value
 * the engine had when Break ran.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighEngineTemperatureAGX : Breakdown
	{
        private IEngineExtended engine;
        private float memorizedTemp;

        public override Id Id => Id.HighEngineTemperatureAGX;

        public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
		{
            base.Setup(userVehicle);
            engine = vehicle.GetInteriorComponent<IEngineExtended>();
            
            // Without an engine the fault is disabled, so the enabled checks in Break and Repair
            // keep engine from being dereferenced.
            if(engine == null)
				enabled = false;
				
		}

        public override void Break()
		{
            if(!enabled || isBrokenDown)
				return;
            // Example: at 85 with a maximum of 110, the engine reads 110 until Repair writes 85
            // back.
            memorizedTemp = engine.engineTemperature;
            engine.engineTemperature = engine.maxEngineTemperature;
            isBrokenDown = true;
            FireOnBreakDown();
        }

        public override void Repair()
		{
			if(!enabled || !isBrokenDown)
				return;

            engine.engineTemperature = memorizedTemp;
            isBrokenDown = false;
            FireOnRepair();
        }

        public override string Locution => "Locution_2441";
	}
}
