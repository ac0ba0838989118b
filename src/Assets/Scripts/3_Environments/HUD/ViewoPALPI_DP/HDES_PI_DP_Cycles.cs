/*
 * Holds one flat subcycle readout, made of an image and five texts, plus three GameObject slots
 * for cycle rows. HDES_PI_428_Cycles instead keeps an array of such groups.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_Cycles : AbstractHComponentDescriptor
	{
		// Actual Cycles
		public Image actualSubcycleImage;
		public TextMeshProUGUI actualSubcycleNum;
		public TextMeshProUGUI actualSubcycleTime;
		public TextMeshProUGUI actualSubcycleTons;
		public TextMeshProUGUI actualSubcycleKM;
		public TextMeshProUGUI actualSubcycleKMH;

		/// <summary>
		/// Only the cycle trio is declared here; this class has no subcycle GameObject slots.
		/// </summary>
		public GameObject cycleGO;

		public GameObject cycleGOPool;

		public GameObject cycleGOContent;
	}
}
