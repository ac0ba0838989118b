using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Slider and text show the same RPM value; no logic here.
    /// </summary>
    public class HDES_PI_RPMSlider : AbstractHComponentDescriptor
    {
        ///<summary>
        /// Slider used to show the RPM variable into an horizontal slider.
        ///</summary> 
        public Slider rpmSlider;

        /// <summary>
        /// Text representing the amount of RPM.
        /// </summary>
        public TextMeshProUGUI rpmValue;
    }
}
