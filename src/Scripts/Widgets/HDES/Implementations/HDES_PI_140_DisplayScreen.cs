using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_140_DisplayScreen : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI gearText;

        public TextMeshProUGUI gearText1;

        public TextMeshProUGUI gearText2;

        public TextMeshProUGUI velocityText;

        public TextMeshProUGUI speedText;

        public TextMeshProUGUI fakeWorkHoursText;

        public TextMeshProUGUI hourText;

        public Image bookIcon;

        public Image hourIcon;
    }
}
