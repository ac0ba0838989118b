/*
 * Holds labels for traction force, bucket count, truck load, bucket load and target payload, plus
 * a bucket-up Image and green and red target payload Images.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_TonnesDisplay : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI tractionForceText;
        public TextMeshProUGUI numBucketsText;
        public TextMeshProUGUI truckLoadText;
        public TextMeshProUGUI bucketLoadText;
        public Image bucketUpImage;
        public TextMeshProUGUI targetPayloadText;
        public Image targetPayloadGreen;
        public Image targetPayloadRed;
    }
}
