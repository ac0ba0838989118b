/*
 * Holds one Needle for transmission temperature.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_TransmTemp : AbstractHComponentDescriptor
	{
		public Needle transmTempNeedle;
	}
}
