/*
 * Holds light images for beams, fog, position lights, warning and blinkers; front fog, rear fog
 * and warning each also get a Toggle beside their images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_LMVLights : AbstractHComponentDescriptor
    {
        public Image BeamLights;

        public Image FullBeamLights;

        public Image FrontFogLights;

        public Image FrontFogIcon;

        /// <summary>
        /// A Toggle rather than an Image, so this slot carries on/off state and takes user input.
        /// </summary>
        public Toggle frontFogButton;

        public Image RearFogLights;

        public Image RearFogIcon;

        public Toggle rearFogButton;

        public Image PositionLights;

        public Image WarningLight;

        public Image WarningLightOFF;

        public Toggle warningButton;

        public Image LeftBlinker;

        public Image RightBlinker;
    }
}
