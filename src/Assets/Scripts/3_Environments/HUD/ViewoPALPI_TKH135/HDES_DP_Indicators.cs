/*
 * Holds six Bar gauges for fuel, temperatures and retarder, plus one retarder icon image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_DP_Indicators : AbstractHComponentDescriptor
    {
        public Bar FuelBar;

        public Bar WaterTemperatureBar;

        public Bar ConverterOilTemperatureBar;

        public Bar HydraulicOilTemperatureBar;

        public Bar Retarder;

        /// <summary>
        /// The only Image in this class, placed between the Retarder bar and the retarder oil
        /// temperature bar.
        /// </summary>
        public Image RetarderIcon;

        public Bar RetarderOilTemperature;
    }
}
