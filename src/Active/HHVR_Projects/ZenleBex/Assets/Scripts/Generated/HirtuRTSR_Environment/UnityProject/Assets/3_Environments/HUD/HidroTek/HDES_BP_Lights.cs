/*
 * Holds three light images: full beam and the left and right blinkers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Lights : AbstractHComponentDescriptor
    {
        public Image FullBeamLights;

        public Image LeftBlinker;

        public Image RightBlinker;
    }
}
