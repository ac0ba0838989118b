/*
 * Keeps a warning light and a broken flag for each breakdown id, in a dictionary that starts empty
 * and is filled through its public getter. ShutoffBreakdowns clears every flag and hides every
 * light by setting its alpha to 0; for entries with a null light, only the flag is cleared.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BreakdownHandler
    {
        public class BreakdownSettings
        {
            public Image Light;

            public bool IsBroken;

            public BreakdownSettings(Image light, bool isBroken)
            {
                Light = light;
                IsBroken = isBroken;
            }
        }

        public Dictionary<VehicleDynamics.Breakdown.Id, BreakdownSettings> Breakdowns { get; } = new Dictionary<VehicleDynamics.Breakdown.Id, BreakdownSettings>();

        public void ShutoffBreakdowns()
        {
            foreach (BreakdownSettings breakdown in Breakdowns.Values)
            {
                breakdown.IsBroken = false;
                SetActive(breakdown.Light, false);
            }
        }

        private static void SetActive(Image light, bool set)
        {
            if (light != null)
            {
                var color = light.color;
                color.a = set ? 1.0f : 0.0f;
                light.color = color;
            }
        }
    }
}
