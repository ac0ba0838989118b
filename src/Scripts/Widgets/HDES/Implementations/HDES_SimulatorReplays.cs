using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Replay list grid, back and update buttons, and serial number and integrator texts; no logic.
    /// </summary>
    public class HDES_SimulatorReplays : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup Grid;
        public Button BackButton;
        public Button UpdateButton;

        /// <summary>
        /// Text for the platform serial number
        /// </summary>
        public Text SerialNumberText;

        /// <summary>
        /// Text for the platform integrator name
        /// </summary>
        public Text SimulatorPIText;
    }
}
