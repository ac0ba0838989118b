/*
 * Holds two warning images, one for engine oil pressure and one for the battery.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_Failures : AbstractHComponentDescriptor
    {
        public Image EngineOilPressureWarning;

        public Image Battery;
    }
}
