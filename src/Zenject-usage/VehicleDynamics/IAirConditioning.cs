/*
 * Exposes four air levers, an air switch and a fan speed, each with a read property and a matching
 * setter.
 */
namespace VehicleDynamics{
	public interface IAirConditioning : IComponent {
		FanSpeedState FanSpeedState{ get; }
		float AirLever1 { get; }
		float AirLever2 { get; }
		float AirLever3 { get; }
		float AirLever4 { get; }
		bool AirSwitch { get; }
		int FanSpeed { get; }

		void SetAirLever1(float state);
		void SetAirLever2(float state);
		void SetAirLever3(float state);
		void SetAirLever4(float state);
		void SetAirSwitch(bool state);		
		/// <summary>
		/// Takes the FanSpeedState enum, while FanSpeed reads back an int.
		/// </summary>
		void SetFanSpeed(FanSpeedState fanSpeedInput);
	}
}
