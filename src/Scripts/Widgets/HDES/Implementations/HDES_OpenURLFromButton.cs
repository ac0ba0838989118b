using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// The two string fields hold configuration key names, not the availability flag or the URL
    /// themselves.
    /// </summary>
    public class HDES_OpenURLFromButton : AbstractHComponentDescriptor
    {
        public Button button;

        /// <summary>
        /// configuration variable that stores if button is available
        /// </summary>
        [Tooltip("configuration variable that stores if button is available")]
        public string AvailabilityConfigKey;

        /// <summary>
        /// configuration variable that stores one url
        /// </summary>
        [Tooltip("configuration variable that stores one url")]
        public string URLConfigKey;
    }
}
