using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    /// <summary>
    /// Reading and writing the data bus of the physics vehicle, whose channels hold ints: ratios and physical values
    /// scaled (inputs by 10000, the vehicle's values by 1000).
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// A value for the data bus: the value scaled to an int.
        /// </summary>
        public static int Float2ODBII(float value, float scale = 10000f)
        {
            return Mathf.RoundToInt(value * scale);
        }

        /// <summary>
        /// A value of the data bus as a float: the int unscaled.
        /// </summary>
        public static float ODBII2Float(int value, float scale = 1000f)
        {
            return value / scale;
        }

        public static bool IsEngineWorking(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, 3) != 0;
        }

        public static bool IsEngineStalled(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, 2) != 0;
        }
    }
}
