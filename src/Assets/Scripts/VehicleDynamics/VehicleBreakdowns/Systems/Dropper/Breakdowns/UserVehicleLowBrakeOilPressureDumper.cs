/*
 * Level 3 dumper fault with no effect on the vehicle; it reports the same Id as
 * LowBrakeOilPressureDumper.
 */
using System;
using UnityEngine;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public class UserVehicleLowBrakeOilPressureDumper : DumperBreakdown
	{
		public override ErrorLevel errorLevel => ErrorLevel.Level_3;
		public override Id Id => Id.LowBrakeOilPressureDumper;
		public override string Locution => "Locution_1437";
	}
}
