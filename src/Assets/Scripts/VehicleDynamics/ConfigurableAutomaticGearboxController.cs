using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// An automatic gearbox whose lever has the positions that the machine's settings list (a backhoe loader's shuttle:
    /// forward, neutral, reverse...): shifting the lever moves through that list only.
    /// </summary>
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
            index = index < 0 ? automaticGears.IndexOf(GearboxAutomaticGear.N) : Mathf.Clamp(index + shift, 0, automaticGears.Count - 1);
            if (index >= 0)
                SetAutomaticMode((int)automaticGears[index]);
        }
    }
}
