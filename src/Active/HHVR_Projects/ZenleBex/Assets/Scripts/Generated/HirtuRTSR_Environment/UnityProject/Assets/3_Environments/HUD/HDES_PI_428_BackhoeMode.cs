/*
 * Holds two GameObject references, one panel for shovel cycles and one for excavator cycles.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_428_BackhoeMode : AbstractHComponentDescriptor
    {
        public GameObject shovelCyclesPanel;

        public GameObject excavatorCyclesPanel;
    }
}
