/*
 * Holds a gear value label, an Image array for gears and a parking Image, with no logic.
 */
using TellaDor.HUD.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_DriveTrainGear : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI gearDecimalsValue;
        public Image[] gearImages;
        public Image parkingImage;
    }
}
