/*
 * Adds nothing to HDES_Dashboard, so it has exactly the dashboard fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Speedometer : HDES_Dashboard
    {
    }
}
