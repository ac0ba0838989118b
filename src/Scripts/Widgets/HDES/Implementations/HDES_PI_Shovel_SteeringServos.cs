/*
 * Holds a steering image with a degrees label and a steeringBounds float, and left and right servo
 * images with percentage labels inside a servosBounds RectTransform.
 */
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_SteeringServos : AbstractHComponentDescriptor
    {
        public Image steeringImage;
        public TextMeshProUGUI steeringDegreesText;
        public float steeringBounds;

        public Image leftServoImage;
        public Image rightServoImage;
        public TextMeshProUGUI leftServoPercentageText;
        public TextMeshProUGUI rightServoPercentageText;
        public RectTransform servosBounds;
    }
}
