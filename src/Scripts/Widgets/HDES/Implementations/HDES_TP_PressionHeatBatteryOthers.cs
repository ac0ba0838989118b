/*
 * Holds heat and bar Needles, Image arrays for oil and battery levels, and a logo Image for each,
 * with no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_PressionHeatBatteryOthers : AbstractHComponentDescriptor
    {
        public Needle HeatNeedle;
        public Needle BarNeedle;
        public Image[] OilOKLevel;
        public Image[] BatteryOkLevel;

        public Image OilOkLogo;
        public Image BatteryOkLogo;
    }
}
