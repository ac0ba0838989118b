/*
 * Holds five Text references: gears, littleGear, rpm, velocity and retarder; no behaviour.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_BasicDashboard : AbstractHComponentDescriptor
    {
        public Text gears;

        public Text littleGear;

        public Text rpm;

        public Text velocity;

        public Text retarder;
    }
}
