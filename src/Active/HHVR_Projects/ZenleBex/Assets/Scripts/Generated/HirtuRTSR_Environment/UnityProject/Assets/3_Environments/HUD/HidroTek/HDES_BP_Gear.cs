/*
 * Holds a neutral image and a gears label of legacy Text type, not TextMeshPro.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BP_Gear : AbstractHComponentDescriptor
    {
        public Image Neutral;

        public Text GearsText;
    }
}
