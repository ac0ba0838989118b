/*
 * Holds an air speed button image and wheel image, then four ventilation sliders; the Header
 * attributes label these two groups in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_LMVAirConditioning : AbstractHComponentDescriptor
    {
        [Header("Air Speed")]
        public Image greenButtonON;

        public Image airSpeedWheel;

        [Header("Ventilation Controllers")]
        public Slider slider01;

        public Slider slider02;

        public Slider slider03;

        public Slider slider04;
    }
}
