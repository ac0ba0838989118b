using System;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics.AGX
{
	/// <summary>
	/// The wheels of an AGX machine: its axles' wheels (WheelsAgx), each on its angular constraint and, if it steers,
	/// on its steer constraint. Its wheels are counted left then right on each axle; their tyres, states and brakes are
	/// the AGX bodies' and the brake system's, not the wheels'.
	/// </summary>
	public class BasicWheelsAGX : BaseVehicleComponent, IWheels
	{
		public WheelsAGX WheelsAgx;

		#region IWheels interface

		public int GetNumAxis()
		{
			return WheelsAgx.Axles.Count;
		}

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
