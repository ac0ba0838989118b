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

        /// <summary>
        /// The distance in which the vehicle stops from its speed when it brakes at the grip of its tires: v^2 / (2 mu g),
        /// mu the mean adherent friction of its tires.
        /// </summary>
        public static float TheoricalBrakingDistanceInMeters(VehicleBase vehicle)
        {
            float friction = 0f;
            foreach (var wheel in vehicle.wheels)
                friction += wheel.tireFriction != null ? wheel.tireFriction.settings.adherentFriction : 1f;
            float mu = vehicle.wheels.Length > 0 ? friction / vehicle.wheels.Length : 1f;
            float deceleration = mu * -Physics.gravity.y;
            return deceleration > 0f ? vehicle.speed * vehicle.speed / (2f * deceleration) : 0f;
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
