/*
 * Placeholder fault that only toggles the base flag and raises its events, with no effect on the
 * vehicle.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class HighCoolingLiquidTempDummy : Breakdown
	{
        public override Id Id => Id.HighCoolingLiquidTemperatureDummy;

        public override string Locution => "NONE";
    }
}
