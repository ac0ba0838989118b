/*
 * Exposes an AGX wheel set through IWheels. The axle count and flat wheel indices are computed
 * from the axle list in WheelsAgx.
 */
using System;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics.AGX
{
	public class BasicWheelsAGX : BaseVehicleComponent, IWheels
	{
		public WheelsAGX WheelsAgx;

		#region IWheels interface

		public int GetNumAxis()
		{
			return WheelsAgx.Axles.Count;
		}

		/// <summary>
		/// The index is the total wheel count of all earlier axles, plus 1 for the right wheel.
		/// With axles of 2 and 2 wheels, axle 1 Right gives 2 + 1 = 3, and Left or Default gives 2.
		/// An axle number past the list's end throws.
		/// </summary>
		public int GetWheelIndex(int axle, WheelPosition position = WheelPosition.Default)
		{
			int index = 0;
			for (int i = 0; i < axle; i++)
			{
				index += WheelsAgx.Axles[i].Wheels.Count;
			}
			return position == WheelPosition.Right ? index + 1 : index;
		}

		public IWheelState[] WheelStates()
		{
			throw new NotImplementedException();
		}

		public void SetAdherence(int index, TireFriction adherence)
		{
			throw new NotImplementedException();
		}

		public TireFriction GetAdherence(int index)
		{
			throw new NotImplementedException();
		}

		public void ApplyBrakeTorqueToAllWheels(float torque)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
