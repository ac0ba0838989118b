/*
 * Holds thirteen machinery failure and warning images, one slot per condition with no colour
 * variants. They cover coolant, transmission oil, engine oil, fuel, overheating, hydraulics,
 * battery, and general caution and warning.
 */
using Obi;
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_MachineryFailures : AbstractHComponentDescriptor
	{
		public Image Caution;
		public Image CoolingLiquidOverheating;
		public Image TransmissionOilPressure;
		public Image TransmissionOilTemperature;
		public Image EngineOilPressure;
		public Image EngineOilTemperature;
		public Image FuelLevel;
		public Image Warning;
		public Image EngineOverHeating;
		public Image HydraulicOilTemp;
		public Image Battery;
		public Image TransmissionFailure;
		public Image HydraulicFailure;
	}
}
