/*
 * Holds two Image references, backImage and bucketImage, with no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_140_MachineImage : AbstractHComponentDescriptor
    {
        public Image backImage;

        public Image bucketImage;
    }
}
