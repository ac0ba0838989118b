/*
 * Holds seven TextMeshProUGUI labels for crane session figures: session time, load type lifted,
 * load weight, percent, average height, loads moved and movement time. It declares fields only.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.HUD.Services;
using TMPro;
using TellaDor.HUD;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_SCrane_MainValues : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI sessionTime;
        public TextMeshProUGUI loadTypeLifted;
        public TextMeshProUGUI loadWeight;
        public TextMeshProUGUI loadPercent;
        public TextMeshProUGUI loadAverageHeight;
        public TextMeshProUGUI numberLoadsMoved;
        public TextMeshProUGUI loadMovementTime;
    }
}
