/*
 * Extends HDES_PI_DP_DisplayScreen with gear and speed text fields and two Image references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_140_DisplayScreen : HDES_PI_DP_DisplayScreen
    {
        public TextMeshProUGUI gearText;

        public TextMeshProUGUI speedText;

        public Image bookIcon;

        public Image hourIcon;
    }
}
