/*
 * Holds single images for wheel, traction control, machine lock, reverse warnings, retarder and
 * accelerator lock, plus an array for the top box.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_OtherElements : AbstractHComponentDescriptor
    {
        public Image wheelImage;

        public Image tractionControlImage;

        public Image machineLockImage;

        /// <summary>
        /// The length of this array is not fixed here.
        /// </summary>
        public Image[] topBoxImages;

        public Image reverseWarningsImage;

        public Image retarderImage;

        public Image lockAccekeratorImage;
    }
}
