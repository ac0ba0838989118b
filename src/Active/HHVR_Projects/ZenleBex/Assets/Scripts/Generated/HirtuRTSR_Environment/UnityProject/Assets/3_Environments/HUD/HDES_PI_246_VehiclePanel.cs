/*
 * Stores fourteen HUD references for a vehicle panel: thirteen status images and one hour text,
 * with no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_PI_246_VehiclePanel : AbstractHComponentDescriptor
    {
        public Image enginePreheatingImage;

        public Image oneImage;

        public Image shovelStaticImage;

        public Image airImage;

        public Image hydrLockCaseImage;

        public Image recycleImage;

        public Image circleImage;

        public Image shovelMovementImage;

        public Image hydraulicLockImage;

        public Image tortoiseImage;

        public Image hareImage;

        /// <summary>
        /// hourText is the only text field here, and it is a TextMeshProUGUI, not a legacy Text.
        /// </summary>
        public TextMeshProUGUI hourText;

        public Image lockImage;

        public Image alarmImage;
    }
}
