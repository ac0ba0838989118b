using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_Telemetry : AbstractHComponentDescriptor
    {
        /// <summary>Where the machine's telemetry panel goes (its first child is the placeholder that the panel replaces).</summary>
        public CanvasGroup CanvasGroup;

        public bool RepositionDashboard;
    }
}
