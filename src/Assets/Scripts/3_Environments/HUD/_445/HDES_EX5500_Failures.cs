/*
 * Holds fourteen failure images. Cooling liquid has White, Ambar and Red variants, and oil
 * pressure, oil temperature, fuel level and hydraulic temperature have White and Red. Compared
 * with HDES_EH5000_Failures, it lacks caution, warning and hydraulicOilTempHigh.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_Failures : AbstractHComponentDescriptor
    {
        public Image coolingLiquidOverheatingWhite;
        public Image coolingLiquidOverheatingAmbar;
        public Image coolingLiquidOverheatingRed;
        public Image oilPressureWhite;
        public Image oilPressureRed;
        public Image oilTemperatureWhite;
        public Image oilTemperatureRed;
        public Image fuelLevelWhite;
        public Image fuelLevelRed;
        /// <summary>
        /// The three single-slot warnings sit between the fuel and hydraulic colour variants.
        /// </summary>
        public Image engineOverHeat;
        public Image transmissionOilPressureLow;
        public Image crawlerTension;
        public Image hydraulicTempWhite;
        public Image hydraulicTempRed;
    }
}
