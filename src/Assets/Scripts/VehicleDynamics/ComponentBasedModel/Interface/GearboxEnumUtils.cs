/*
 * Converts automatic gear values between the project's enum and the physics library's
 * Gearbox.AutomaticGear by matching member names.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics
{
    public static class GearboxEnumUtils
    {
        public static GearboxAutomaticGear ToAutomaticGear(Gearbox.AutomaticGear gear)
        {
            // A name with no match, or one that parses to _Count, falls back to D.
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
