/*
 * Backhoe sideshift: one input setter, with rotation, position, local and world positions, and a
 * working check read back.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IExcavatorSideshiftBackhoe {
		Quaternion SideshiftLocalRotation { get; } 
		float SideshiftPosition { get; }

		bool IsSideshiftWorking ();
		Vector3 SideshiftLocalPosition { get; }
		Vector3 SideshiftWorldPosition { get; }

		void SetSideshiftInput(float input);    
	}
}
