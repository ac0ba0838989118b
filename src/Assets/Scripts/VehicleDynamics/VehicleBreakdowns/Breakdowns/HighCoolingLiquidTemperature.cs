/*
 * Slows the machine while the fault is active. Break switches the hydraulic RPM control to its
 * breakdown behaviour and cuts track and excavator speed to a rate of 0.2. Repair turns that
 * behaviour off and sets both rates back to 1. Each component is looked up once in Setup and may
 * be absent, in which case its step is skipped.
 */
using System;

namespace VehicleDynamics.Breakdown
{
    [Serializable]
    public class HighCoolingLiquidTemperature : Breakdown
    {
        private IHydraulicRPMControl hydraulicRPMControl;
        private ITracks tracks;
        private IExcavator excavator;

        public override Id Id => Id.HighCoolingLiquidTemperature;

        public override string Locution => "Locution_1677";

        public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
            hydraulicRPMControl = vehicle.GetInteriorComponent<IHydraulicRPMControl>();
            tracks = vehicle.GetInteriorComponent<ITracks>();
            excavator = vehicle.GetInteriorComponent<IExcavator>();
        }

        public override void Break()
        {
            // These effects are applied before base.Break, so they take place even when the base
            // returns early because the fault is disabled or already active.
            if(hydraulicRPMControl != null)
                hydraulicRPMControl.SetBreakdownBehaviour(true);

            if(tracks != null)
                tracks.SetSpeedRate(this, 0.2f);
            
            if(excavator != null)
                excavator.SetOverallSpeedRate(this, 0.2f);
			
            base.Break();
        }

        public override void Repair()
        {
            if(hydraulicRPMControl != null)
                hydraulicRPMControl.SetBreakdownBehaviour(false);	
			
            if(tracks != null)
                tracks.SetSpeedRate(this, 1f);
            
            if(excavator != null)
                excavator.SetOverallSpeedRate(this, 1f);
            
            base.Repair();
        }
    }
}
