/*
 * Holds three degree text fields, the cabin's pivot Transform and an array of shovel image
 * Transforms.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Excavator_CabShovelRot : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI latDegreesValue;

        public TextMeshProUGUI longDegreesValue;

        public TextMeshProUGUI degreesValue;

        public Transform cabinRotPivot;

        public Transform[] shovelImages;
    }
}
