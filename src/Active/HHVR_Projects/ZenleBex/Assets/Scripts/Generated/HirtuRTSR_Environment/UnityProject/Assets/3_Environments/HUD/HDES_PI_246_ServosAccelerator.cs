/*
 * Holds HUD references for two servo images, a gas slider with its percentage text, and integer
 * panel limits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_PI_246_ServosAccelerator : AbstractHComponentDescriptor
    {
        public Image lServo;

        public Image rServo;

        public Slider gasSlider;

        public TextMeshProUGUI gasPercentageText;

        public MovementPanelDimensions panelDimensions;

        /// <summary>
        /// This is a struct, so copying panelDimensions into a local and editing that copy leaves
        /// the field itself unchanged.
        /// </summary>
        [Serializable]
        public struct MovementPanelDimensions
        {
            public int maxY;

            public int maxX;
        }
    }
}
