/*
 * Flag-only fault with no effect on the vehicle beyond its events.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class LowTransmissionOilTemperature : Breakdown
	{
		public override Id Id => Id.LowTransmissionOilTemperature;

		public override string Locution => "Locution_1681";
	}
}
