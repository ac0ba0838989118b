using TellaDor.HUD.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Script that displays the infraction read the infraction OBJ of the widget
    /// </summary>
    public class HDES_PI_InfractionRowButton : AbstractHComponentDescriptor
    {
        /// <summary>
        /// One row's icon, message, time text and button; no behaviour here.
        /// </summary>
        public Image icon;
        public Text message;
        public Text infractionTime;
        public Button button;
    }
}
