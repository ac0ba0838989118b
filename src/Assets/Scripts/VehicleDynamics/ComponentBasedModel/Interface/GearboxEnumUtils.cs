using System;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Translates the automatic gear of the machine's gearbox to the one of the physics vehicle and back, gear by name
    /// (M, P, R, N, D, D1...); a drive gear that the other side lacks is D.
    /// </summary>
    public static class GearboxEnumUtils
    {
        public static GearboxAutomaticGear ToAutomaticGear(Gearbox.AutomaticGear gear)
        {
            return Enum.TryParse(gear.ToString(), out GearboxAutomaticGear result) && result != GearboxAutomaticGear._Count
                ? result
                : GearboxAutomaticGear.D;
        }

        public static Gearbox.AutomaticGear ToVPAutomaticGear(GearboxAutomaticGear gear)
        {
            return Enum.TryParse(gear.ToString(), out Gearbox.AutomaticGear result) ? result : Gearbox.AutomaticGear.D;
        }
    }
}
