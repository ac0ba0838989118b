/*
 * Holds a steering image and its degrees text, a rotation limit, and a retarder slider with
 * percentage and auto texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_SteeringRetarder : AbstractHComponentDescriptor
    {
        public Image steeringImage;

        public TextMeshProUGUI steeringDegreesText;

        /// <summary>
        /// Has no initializer, so it is 0 until assigned.
        /// </summary>
        public float maxValueRot;

        public Slider retarderSlider;

        public TextMeshProUGUI retarderPercentageText;

        public TextMeshProUGUI autoRetarderText;
    }
}
