/*
 * Abstract base for wheel faults; it holds radius and tire friction fields and passes Setup on to
 * the base unchanged.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Breakdown
{
	[Serializable]
    public abstract partial class WheelBreakdown : Breakdown
	{	
		private float wheelRadius;
		private TireFriction.Model tyreModel;
		private TireFriction.Settings tyreSettings;
		public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
		{
			base.Setup(userVehicle);
		}
	}
}
