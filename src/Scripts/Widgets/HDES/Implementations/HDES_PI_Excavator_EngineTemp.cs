/*
 * Holds one Needle reference named engineTempNeedle and adds no behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_Excavator_EngineTemp : AbstractHComponentDescriptor
    {
        public Needle engineTempNeedle;
    }
}
