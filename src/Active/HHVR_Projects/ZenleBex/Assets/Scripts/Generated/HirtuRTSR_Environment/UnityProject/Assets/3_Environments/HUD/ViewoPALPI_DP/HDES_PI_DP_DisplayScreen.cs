/*
 * Holds five TextMeshPro texts for two gears, velocity, work hours and hour;
 * HDES_PI_798_DisplayScreen inherits all of them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_DisplayScreen : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI gearText1;

        public TextMeshProUGUI gearText2;

        public TextMeshProUGUI velocityText;

        public TextMeshProUGUI fakeWorkHoursText;

        public TextMeshProUGUI hourText;
    }
}
