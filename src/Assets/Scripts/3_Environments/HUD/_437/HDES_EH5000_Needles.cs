/*
 * Holds four gauges, oil pressure, fuel, cooling liquid and oil temperature, each as an ON and an
 * OFF pair of Needle plus Image, and an array of indicator bar images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Needles : AbstractHComponentDescriptor
    {        
        /// <summary>
        /// Each Needle is followed by the Image of the same state, so the sixteen fields run in
        /// gauge order, with ON before OFF.
        /// </summary>
        public Needle oilPressureNeedleON;
        public Image oilPressureNeedleImageON;
        public Needle oilPressureNeedleOFF;
        public Image oilPressureNeedleImageOFF;
        public Needle fuelNeedleON;
        public Image fuelNeedleImageON;
        public Needle fuelNeedleOFF;
        public Image fuelNeedleImageOFF;
        public Needle coolingLiqNeedleON;
        public Image coolingLiqNeedleImageON;
        public Needle coolingLiqNeedleOFF;
        public Image coolingLiqNeedleImageOFF;
        public Needle oilTempNeedleON;
        public Image oilTempNeedleImageON;

        public Needle oilTempNeedleOFF;

        public Image oilTempNeedleImageOFF;

        public Image[] indicatorBars;
    }
}
