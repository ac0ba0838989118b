/*
 * Holds slow and fast mode images plus a switch ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BDZP_RabbitTurtleMode : AbstractHComponentDescriptor
    {
        public Image SlowMode;

        public Image FastMode;

        /// <summary>
        /// Starts at 0.5 when the object is constructed, and nothing here limits its range.
        /// </summary>
        public float switchModeRatio = 0.5f;
    }
}
