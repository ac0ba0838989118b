/*
 * Holds three Text references, an integer MinHeightShowed and eight Image references for icons,
 * masks and bars; it defines no methods.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_JungLSP_ForkInfo : AbstractHComponentDescriptor
    {
        public Text SuccessfullLoadsText;

        public Text MassText;

        public Text LiftText;

        public int MinHeightShowed;

        public Image SpeedIcon;

        public Image LifterIcon;

        public Image SpeedMask;

        public Image LifterMask;

        public Image SpeedBar;

        public Image LifterBar;

        public Image MassMask;

        public Image MilimetersMask;
    }
}
