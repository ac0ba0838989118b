/*
 * Shifts the automatic selector along a configurable ordered list, R, N, D by default.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    public class ConfigurableAutomaticGearboxController : GearboxController
    {
        [SerializeField]
        private List<GearboxAutomaticGear> automaticGears = new List<GearboxAutomaticGear>
        {
            GearboxAutomaticGear.R, GearboxAutomaticGear.N, GearboxAutomaticGear.D
        };

        public override void ShiftAutomaticMode(int shift)
        {
            int index = automaticGears.IndexOf(GetAutomaticMode());
            // A position not in the list goes to N, or nowhere if N is missing. Otherwise steps
            // are clamped, so +1 from D stays on D.
            index = index < 0 ? automaticGears.IndexOf(GearboxAutomaticGear.N) : Mathf.Clamp(index + shift, 0, automaticGears.Count - 1);
            if (index >= 0)
                SetAutomaticMode((int)automaticGears[index]);
        }
    }
}
