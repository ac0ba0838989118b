/*
 * Holds ten indicator Images: three transfer modes, the differential, the wheels WheelFR, WheelFL,
 * WheelBR and WheelBL, and Block1 and Block2. It declares fields only.
 */
using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HDES_PP_Indicators : AbstractHComponentDescriptor
    {
        public Image Transfer2H;
        public Image Transfer4H;
        public Image Transfer4L;
        public Image Differential;
        public Image WheelFR;
        public Image WheelFL;
        public Image WheelBR;
        public Image WheelBL;
        public Image Block1;
        public Image Block2;
    }
}
