/*
 * Holds four pedal Sliders (manualRetarderSlider, brakeMecSlider, brakesSlider, gasSlider) and
 * three percentage labels, and declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Minesim_Pedals : AbstractHComponentDescriptor
    {
        public Slider manualRetarderSlider;
        public Slider brakeMecSlider;
        public TextMeshProUGUI eBrakesPercentageText;
        public Slider brakesSlider;
        public TextMeshProUGUI brakesPercentageText;
        public Slider gasSlider;
        public TextMeshProUGUI gasPercentageText;
    }
}
