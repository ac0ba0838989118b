/*
 * Adds nothing to HDES_PI_Excavator_Controls; only the type name differs.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_428_Controls : HDES_PI_Excavator_Controls
    {
    }
}
