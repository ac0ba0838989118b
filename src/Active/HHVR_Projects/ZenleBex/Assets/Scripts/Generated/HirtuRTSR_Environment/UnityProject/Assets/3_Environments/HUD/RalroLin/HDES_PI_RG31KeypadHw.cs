/*
 * Holds four Toggles for dashboard, ignition, lights and fog lights, and one handbrake image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_RG31KeypadHw : AbstractHComponentDescriptor
    {
        public Toggle DashboardEnabledToggle;

        public Toggle IgnitionToggle;

        public Toggle LightsToggle;

        public Toggle FogLightsToggle;

        public Image HandBrakeImage;
    }
}
