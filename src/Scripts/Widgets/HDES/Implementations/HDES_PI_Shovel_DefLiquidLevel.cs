/*
 * Holds one Needle for the DEF liquid level and declares fields only.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PI_Shovel_DefLiquidLevel : AbstractHComponentDescriptor
    {
        public Needle defLiquidLevelNeedle;
    }
}
