/*
 * Holds main and secondary air pressure Needles and telltale Images; each needle has an offset
 * float that the Range attribute limits to -4 to 4 in the Inspector only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_AirPressure : AbstractHComponentDescriptor
    {
        [Range(-4f, 4f)]
        public float MainNeedleOffset;
        public Needle AirPressureMainNeedle;

        [Range(-4f, 4f)]
        public float SecondaryNeedleOffset;
        public Needle AirPressureSecondaryNeedle;
        public Image MainPressureTelltale;
        public Image SecondaryPressureTelltale;
    }
}
