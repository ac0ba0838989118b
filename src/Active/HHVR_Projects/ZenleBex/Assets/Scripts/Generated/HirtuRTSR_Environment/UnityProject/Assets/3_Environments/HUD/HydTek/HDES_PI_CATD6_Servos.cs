/*
 * Adds no members to HDES_PI_140_Servos; only the type name differs.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_CATD6_Servos : HDES_PI_140_Servos
    {
    }
}
