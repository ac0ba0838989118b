/*
 * Adds no members, so its fields are exactly those it inherits from HDES_PI_Excavator_Controls.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_2900_Servos : HDES_PI_Excavator_Controls
    {
    }
}
