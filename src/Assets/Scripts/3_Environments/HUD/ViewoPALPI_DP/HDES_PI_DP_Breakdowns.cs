/*
 * Holds six images: four dumper indicators, a battery-on image and a brake warning image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_Breakdowns : AbstractHComponentDescriptor
	{
		public Image DumperFuelFailure;
		public Image DumperWarning;
		public Image DumperTransmissionFailure;
		public Image DumperEngineFailure;
		public Image BatteryOn;
		public Image WarningBrakeOn;
	}
}
