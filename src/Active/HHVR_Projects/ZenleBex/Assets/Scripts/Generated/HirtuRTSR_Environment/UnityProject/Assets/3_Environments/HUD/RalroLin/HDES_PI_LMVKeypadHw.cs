/*
 * Holds battery, key, blink code, ignition, handbrake and ABS images. Only key and ABS also get a
 * Toggle, each placed between its enabled and active images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_LMVKeypadHw : AbstractHComponentDescriptor
    {
        public Image BatteryEnabledImage;

        public Image BatteryActiveImage;

        public Image KeyEnabledImage;

        public Toggle KeyToggle;

        public Image KeyActiveImage;

        public Image BlinkCodeImage;

        public Image TermoIgnitionImage;

        public Image HandBrakeImage;

        public Image ABSFailure;

        public Image ABSEnabledImage;

        public Toggle ABSToggle;

        public Image ABSActiveImage;
    }
}
