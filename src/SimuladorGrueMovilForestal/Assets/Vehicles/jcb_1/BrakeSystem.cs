/*
 * Sends brake input to a list of per-axle BrakeAGX brakes. Start initializes each brake. Every
 * OnUpdate then passes all of them the same normalized value: the larger of the service brake,
 * scaled by Effectiveness, and the hand brake.
 */
using AGXUnity;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
	[Serializable]
	public class BrakeSystemAGX: BaseVehicleComponent, IVehicleBrakes
	{	
		public List<BrakeAGX> brakesList;

		#region interface IVehicleBrakes 
		public int RetarderLevel()
		{
			return 0;
		}
		public int RetarderTorque()
		{
			return 0;
		}
		public float NormalizedBrakeTorque { get; set; }
		public float NormalizedHandBrakeTorque { get; set; }
		public bool HandBrakeEngaged { get; set; }
		public float Effectiveness { get ; set ; }

		public void SetBrakesInput(float ratio)
		{
			throw new NotImplementedException();
		}

		public void SetHandbrakeInput(float ratio)
		{
			throw new NotImplementedException();
		}

		public void SetFrontBrakeInput(float ratio)
		{
			throw new NotImplementedException();
		}

		public void SetRearBrakeInput(float ratio)
		{
			throw new NotImplementedException();
		}

		public void SetRetarderLevel(int value)
		{
			throw new NotImplementedException();
		}

		public void SetNextRetarderLevel()
		{
			throw new NotImplementedException();
		}

		public void SetPreviousRetarderLevel()
		{
			throw new NotImplementedException();
		}

		public float FrontBrake { get; }
		public float RearBrake { get; }
		public bool IsBlocked { get; }


		public void Block(object obj)
		{
		}

		public void Unblock(object obj)
		{
		}

		public void ForceUnblock()
		{
		}

		#endregion


		public void Start()
	    {
			foreach(BrakeAGX b in brakesList)
	        {
				b.Init();
	        }

			// Starts at full effectiveness; lowering it scales only the service brake in OnUpdate.
			Effectiveness = 1.0f;
		}

	    public override void OnUpdate()
	    {
			float appliedBrake = NormalizedBrakeTorque * Effectiveness;

			foreach (BrakeAGX b in brakesList)
	        {
				// Example: a brake input of 0.3 with Effectiveness 0.5 gives 0.15, so a hand brake
				// of 0.2 wins and every brake receives 0.2. Each BrakeAGX then applies its own
				// BrakeDistribution.
				b.doBrake(Math.Max(appliedBrake, NormalizedHandBrakeTorque));
			}
			
		}

	   
	}
}
