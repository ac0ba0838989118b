/*
 * Holds an RPM mask and icon, a legacy Text array named kmPerHourImages, and a maximum RPM value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_RPM : AbstractHComponentDescriptor
    {
        [Header("RPM")]
        public Image RPMMask;

        public Image RPMIcon;

        public Text[] kmPerHourImages;

        /// <summary>
        /// Starts at 125 when the object is constructed.
        /// </summary>
        public float maxRPMValue = 125f;
    }
}
