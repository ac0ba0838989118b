/*
 * Holds eight TextMeshPro texts for gears, pitch, roll, speed and work hours, and four images for
 * gear, pitch, roll and hourglass.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_CATD6_DisplayPanel : AbstractHComponentDescriptor
	{
		public TextMeshProUGUI parkingGearText;
		public TextMeshProUGUI frontGearText;
		public TextMeshProUGUI rearGearText;
		public TextMeshProUGUI pitchText;
		public TextMeshProUGUI rollText;
		public TextMeshProUGUI kphText;
		public TextMeshProUGUI velocityText;
		public TextMeshProUGUI fakeWorkHoursText;
		public Image gearImage;
		public Image pitchImage;
		public Image rollImage;
		public Image hourglassImage;
	}
}
