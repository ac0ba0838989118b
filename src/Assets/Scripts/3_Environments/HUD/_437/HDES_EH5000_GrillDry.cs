/*
 * Holds a single GrillDry image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_GrillDry : AbstractHComponentDescriptor
    {
        public Image GrillDry;
    }
}
