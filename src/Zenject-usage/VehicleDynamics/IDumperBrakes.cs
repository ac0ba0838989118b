/*
 * Extends IVehicleBrakes with the dumper's service, emergency, retarder, parking and mechanical
 * brakes, brake oil temperature, and an automatic retarder whose ARC speed is raised or lowered by
 * separate calls. Two events mark high and normal brake temperature.
 */
using System;
using UnityEngine;

namespace VehicleDynamics{
	public interface IDumperBrakes : IVehicleBrakes
	{
		event Action onHighBrakeTemperature;
		event Action onNormalBrakeTemperature;
		
		void SetServiceBrake(float ratio);
		void SetEmergencyBrake(float ratio);
		void SetRetarderBrake(float ratio);
		void SetParkingBrake(bool enabled);
		void SetBrakesTemp(float value);
		void SetAutoRetarderMode (bool enable);
		void SetBrakeMec (float value);
		void IncreaseARCSpeed ();
		void DecreaseARCSpeed ();
		/// <summary>
		/// Takes no value, unlike the ratio setters above.
		/// </summary>
		void SetCurrentAutoRetarderSpeed ();		

		bool AutoRetarderMode { get; set; }
		bool EngineBrake { get; set; }
		bool ParkingBrake { get; set; }
		bool FrontBrakesOn { get; set; }
		bool LoadBrakeEnabled { get; set; }
		float BrakeOilTemp { get; }
		float BrakeOilTempNorm { get; }
		float RetarderBrake { get; }
		float ServiceBrake { get; }
		float EmergencyBrake {get; }
		float ARCSpeed { get; }
		bool AutoRetarderStatus { get; }
		float BrakeMec { get; }
		bool AntiRollBackEnabled { get; }
	}
}
