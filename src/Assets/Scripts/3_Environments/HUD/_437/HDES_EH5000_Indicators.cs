/*
 * Pairs an Image array with a SetableSlider for each of four readings: water temperature, oil
 * pressure, oil temperature and fuel level.
 */
using UnityEngine;
using UnityEngine.UI;
using VehiclePhysics;
using VehiclePhysics.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Indicators : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Array lengths are not fixed here, so the four bars may hold different numbers of images.
        /// </summary>
        public Image[] waterTempBar;
        public SetableSlider waterTemperatureSlider;
        public Image[] oilPressureBar;
        public SetableSlider oilPressureSlider;
        public Image[] oilTemperatureBar;
        public SetableSlider oilTemperatureSlider;
        public Image[] fuelLevelBar;
        public SetableSlider fuelLevelSlider;
    }
}
