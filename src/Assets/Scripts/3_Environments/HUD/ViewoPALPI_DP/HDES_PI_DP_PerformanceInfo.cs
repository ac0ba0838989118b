/*
 * Holds three TextMeshPro readouts for tolva degrees, tolva load and ground inclination, and four
 * images for lock, float, up and down.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_PerformanceInfo : AbstractHComponentDescriptor
	{
		public TextMeshProUGUI tolvaDegreesText;
		public TextMeshProUGUI tolvaLoadText;
		public TextMeshProUGUI groundInclinationText;
		public Image lockImage;
		public Image floatImage;
		public Image upImage;
		public Image downImage;
	}
}
