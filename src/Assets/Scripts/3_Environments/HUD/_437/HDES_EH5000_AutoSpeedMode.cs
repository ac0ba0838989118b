/*
 * Holds auto retard, off and auto cruise images with their preselected variants, a retarder icon,
 * an array of legacy km/h texts and a target speed text.
 */
using Obi;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_EH5000_AutoSpeedMode : AbstractHComponentDescriptor
	{		
		public Image AutoRetard;
		public Image Off;
		public Image AutoCruise;
		public Image AutoCruisePreselected;
		public Image AutoRetardPreselected;
		public Image RetarderIcon;
		public Text[] KmPerHourIconsInPanel;
		public Text TargetSpeed;
	}
}
