/*
 * Adds nothing, so it carries exactly the five texts declared in HDES_PI_DP_DisplayScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_PI_798_DisplayScreen : HDES_PI_DP_DisplayScreen
    {
    }
}
