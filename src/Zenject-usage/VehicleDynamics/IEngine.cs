/*
 * Engine contract: RPM limits, torque, power, load and stall or working checks, plus reading the
 * fuel rate, blocking fuel flow and setting the fuel ratio.
 */
using UnityEngine;

namespace VehicleDynamics{
	public interface IEngine : IComponent
	{			
		float Rpm();
		float IdleRpm { get; }
		float MinRpm { get; }
		float MaxRpm { get; }
		float Torque();
		float Power();
		bool IsStalled();
		bool IsWorking();
		float EngineLoad();

		bool CanStall { get; set; }

		float GetEngineFuelRate ();
		void BlockFuelFlow(bool isBlocked);

		void SetFuelRatio(float ratio);
	}
}
