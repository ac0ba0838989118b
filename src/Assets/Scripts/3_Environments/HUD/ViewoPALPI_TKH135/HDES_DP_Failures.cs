/*
 * Holds nine separate failure and warning images, covering air pressure, engine, transmission, oil
 * pressure, oil filter, battery, tipper position, caution and water overheating.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_DP_Failures : AbstractHComponentDescriptor
    {
        public Image AirPressureWarning;

        public Image EngineFailure;

        public Image TransmissionFailure;

        public Image EngineOilPressureWarning;

        public Image TransmissionOilFilterFailure;

        public Image Battery;

        public Image TipperPositionFailure;

        public Image Caution;

        public Image WaterOverheating;
    }
}
