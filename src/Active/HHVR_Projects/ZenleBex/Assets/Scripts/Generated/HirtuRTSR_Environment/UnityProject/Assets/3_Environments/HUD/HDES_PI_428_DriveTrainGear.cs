/*
 * Holds two TextMeshPro gear texts, an array of gear images of no fixed length, and a parking
 * image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_PI_428_DriveTrainGear : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI gear1Text;

        public TextMeshProUGUI gear2Text;

        public Image[] gearImages;

        public Image parkingImage;
    }
}
