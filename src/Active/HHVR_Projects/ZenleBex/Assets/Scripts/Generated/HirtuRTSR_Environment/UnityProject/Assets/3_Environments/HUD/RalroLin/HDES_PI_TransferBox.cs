/*
 * Holds three transmission toggles, low, neutral and high, plus a mode image, a mode icon and a
 * neutral image, the same set declared in HDES_PI_LMVTransferBox.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_TransferBox : AbstractHComponentDescriptor
    {
        public Toggle TransmissionLowToggle;

        public Toggle TransmissionNeutralToggle;

        public Toggle TransmissionHighToggle;

        public Image TrasmissionModImage;

        public Image TrasmissionModIcon;

        public Image TransferBoxNeutralImage;
    }
}
