/*
 * Holds eight Image references, from diffLockImage to steeringWheelImage, and defines no methods.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_140_Icons : AbstractHComponentDescriptor
    {
        public Image diffLockImage;

        public Image libreHojaLeftImage;

        public Image libreHojaRightImage;

        public Image lockedThrottleImage;

        public Image secondaryDirectionImage;

        public Image serviceBrakeImage;

        public Image sistImplementoImage;

        public Image steeringWheelImage;
    }
}
