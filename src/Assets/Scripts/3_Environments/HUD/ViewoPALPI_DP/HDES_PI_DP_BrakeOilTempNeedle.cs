/*
 * Holds one Needle for brake oil temperature.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_PI_DP_BrakeOilTempNeedle : AbstractHComponentDescriptor
	{
		public Needle brakeOilTempNeedle;
	}
}
