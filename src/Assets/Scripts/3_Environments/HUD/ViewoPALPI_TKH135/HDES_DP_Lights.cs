/*
 * Holds seven light images: beams, cross lights, front and rear fog, both blinkers and warning.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_DP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;

        public Image CrossLights;

        public Image FrontFogLights;

        public Image RearFogLights;

        public Image LeftBlinker;

        public Image RightBlinker;

        public Image Warning;
    }
}
