/*
 * Holds fuel and engine temperature Needles and declares no methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_TP_Gasoline : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
        public Needle EngineTemperatureNeedle;
    }
}
