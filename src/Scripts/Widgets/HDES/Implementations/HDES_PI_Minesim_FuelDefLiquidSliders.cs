/*
 * Holds two Slider references, fuelSlider and defSlider, and declares no methods.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Minesim_FuelDefLiquidSliders : AbstractHComponentDescriptor
    {
        public Slider fuelSlider;
        public Slider defSlider;
    }
}
