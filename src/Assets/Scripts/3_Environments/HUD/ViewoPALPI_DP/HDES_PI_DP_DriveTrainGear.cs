/*
 * Holds program and gear texts and an array of gear images with no fixed length.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_DriveTrainGear : AbstractHComponentDescriptor
	{
		public TextMeshProUGUI programText;
		public TextMeshProUGUI gearText;
		public Image[] gearImages;
	}
}
