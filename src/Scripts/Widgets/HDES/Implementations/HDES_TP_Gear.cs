/*
 * Holds a Mode Text and two LedGearText displays, BigGears and LittleGears, as fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_Gear : AbstractHComponentDescriptor
    {
        public Text Mode;
        public LedGearText BigGears;
        public LedGearText LittleGears;
    }
}
