/*
 * Holds a CanvasGroup and a RepositionDashboard flag, with no behaviour.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_Telemetry : AbstractHComponentDescriptor
    {
        public CanvasGroup CanvasGroup;

        public bool RepositionDashboard;
    }
}
