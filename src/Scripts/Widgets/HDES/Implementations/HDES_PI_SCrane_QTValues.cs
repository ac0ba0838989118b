/*
 * Holds green, yellow and red load-percentage sliders, text labels for current and maximum load,
 * load radius, boom and hook longitude and height, and six status images. It declares no methods.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_SCrane_QTValues : AbstractHComponentDescriptor
    {

        /// <summary>
        /// There are three separate sliders, one per colour, for the same load percentage; this
        /// class does not decide which one is shown.
        /// </summary>
        public Slider loadPercentageSliderGreen;
        public Slider loadPercentageSliderYellow;
        public Slider loadPercentageSliderRed;
        public TMPro.TextMeshProUGUI maxCurrentLoad;
        public TMPro.TextMeshProUGUI currentLoad;
        public TMPro.TextMeshProUGUI loadRadius;
        public TMPro.TextMeshProUGUI boomLongitude;
        public TMPro.TextMeshProUGUI boomHeight;
        public TMPro.TextMeshProUGUI hookLongitude;
        public TMPro.TextMeshProUGUI hookHeight;

        public Image limitSwitch;

        public Image limitExtended;

        public Image warning;

        public Image stop;

        public Image ecoImage;

        public Image hareImage;

    }
}
