/*
 * Pairs a hydraulic oil temperature Needle with a text label for its value and declares fields
 * only.
 */
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_HydraulicOilTemp : AbstractHComponentDescriptor
    {
        public Needle hydraulicOilTempNeedle;
        public TextMeshProUGUI hydraulicOilTempValueText;
    }
}
