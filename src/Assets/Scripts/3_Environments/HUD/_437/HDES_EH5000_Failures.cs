/*
 * Holds seventeen failure images. Cooling liquid, oil pressure, oil temperature, fuel level and
 * hydraulic temperature come as colour variants, and each colour has its own Image slot.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Failures : AbstractHComponentDescriptor
    {        
        public Image caution;
        /// <summary>
        /// Cooling liquid has three variants, White, Ambar and Red, while the other coloured
        /// warnings here have only White and Red.
        /// </summary>
        public Image coolingLiquidOverheatingWhite;
        public Image coolingLiquidOverheatingAmbar;
        public Image coolingLiquidOverheatingRed;
        public Image oilPressureWhite;
        public Image oilPressureRed;
        public Image oilTemperatureWhite;
        public Image oilTemperatureRed;
        public Image fuelLevelWhite;
        public Image fuelLevelRed;
        public Image warning;
        public Image engineOverHeat;
        public Image transmissionOilPressureLow;
        public Image hydraulicOilTempHigh;
        public Image crawlerTension;
        public Image hydraulicTempWhite;
        public Image hydraulicTempRed;
    }
}
