/*
 * Holds two Needle references, for engine temperature and fuel, and a text label for the
 * temperature value; it has no methods.
 */
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_MinesimEngineTempNorm : AbstractHComponentDescriptor
    {
        public Needle EngineTemperatureNeedle;
        public TextMeshProUGUI engineTempValueText;
        public Needle FuelNeedle;
    }
}
