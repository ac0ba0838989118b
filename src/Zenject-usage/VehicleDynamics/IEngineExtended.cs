/*
 * Adds engine and ignition vibration levels and several temperatures with bounds to IEngine. It
 * also adds a refrigerant temperature, defLiquidLevel and a power-train switch.
 */
namespace VehicleDynamics{
	/// <summary>
	/// Temperatures in celsius.
	/// </summary>
	public interface IEngineExtended : IEngine, IComponent
	{
		float NormalizedEngineVibration { get; }
		float NormalizedIgnitionVibration { get; }

		/// <summary>
		/// The current temperatures are settable, while their minimum and maximum bounds are
		/// read-only.
		/// </summary>
		float engineTemperature { get; set; }
		float minEngineTemperature { get; }
		float maxEngineTemperature { get; }
		float refrigerantTemperature { get; }

		float hydraulicOilTemperature { get; set; }
		float minHydraulicOilTemperature { get; }
		float maxHydraulicOilTemperature { get; }

		float defLiquidLevel { get; }

		float transmissionOilTemperature { get; set; }
		float minTransmissionOilTemperature { get; }
		float maxTransmissionOilTemperature { get; }

		bool PowerTrainEnabled { get; set; }
	}
}
