/*
 * Break and Repair only forward to the base, so this fault changes the flag and raises events
 * without touching any lights.
 */
using System;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class WorkLightsFailure : Breakdown
	{
		public override Id Id => Id.WorkLightsFailure;

		public override string Locution => "Locution_1436";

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
