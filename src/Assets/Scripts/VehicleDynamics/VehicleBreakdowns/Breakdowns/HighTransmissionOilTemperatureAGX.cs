/*
 * Forces the transmission oil temperature to its maximum while broken. Repair restores the value
 * that was saved when Break ran.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighTransmissionOilTemperatureAGX : Breakdown
	{
        private IEngineExtended engine;
        private float memorizedTemp;
		
		public override Id Id => Id.HighTransmissionOilTemperatureAGX;

		public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
		{
            base.Setup(userVehicle);
            engine = vehicle.GetInteriorComponent<IEngineExtended>();
            
            // A missing engine disables the fault, and the enabled checks in Break and Repair then
            // keep engine from being dereferenced.
            if(engine == null)
				enabled = false;
				
		}
		
        public override void Break()
		{
            if(!enabled || isBrokenDown)
				return;

            // The flag and events are set here instead of through base.Break. Example: 70 is
            // saved, the maximum of 100 is written, and Repair puts 70 back.
            memorizedTemp = engine.transmissionOilTemperature;
            engine.transmissionOilTemperature = engine.maxTransmissionOilTemperature;
            isBrokenDown = true;
            FireOnBreakDown();
        }

        public override void Repair()
		{
			if(!enabled || !isBrokenDown)
				return;

            engine.transmissionOilTemperature = memorizedTemp;
            isBrokenDown = false;
            FireOnRepair();
        }

        public override string Locution => "Locution_2440";
	}
}
