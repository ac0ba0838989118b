/*
 * Static helpers over a VehiclePhysics VehicleBase: scaled int conversions, an estimated braking
 * distance and top speed, and engine flags read from the vehicle's data channels.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    public static class Utils
    {
        /// <summary>
        /// Scales, then rounds to the nearest int: 1.23456 with the default scale gives 12346.
        /// </summary>
        public static int Float2ODBII(float value, float scale = 10000f)
        {
            return Mathf.RoundToInt(value * scale);
        }

        /// <summary>
        /// Divides by the scale: 2500 with the default 1000 gives 2.5.
        /// </summary>
        public static float ODBII2Float(int value, float scale = 1000f)
        {
            return value / scale;
        }

        /// <summary>
        /// Uses v²/(2·μ·g), where μ is the mean adherent friction of the wheels. At 20 m/s with μ 1
        /// and g 9.81, this gives about 20.4 m.
        /// </summary>
        public static float TheoricalBrakingDistanceInMeters(VehicleBase vehicle)
        {
            float friction = 0f;
            foreach (var wheel in vehicle.wheels)
                friction += wheel.tireFriction != null ? wheel.tireFriction.settings.adherentFriction : 1f;
            // A wheel without tire friction counts as 1, and a vehicle with no wheels uses μ 1.
            float mu = vehicle.wheels.Length > 0 ? friction / vehicle.wheels.Length : 1f;
            float deceleration = mu * -Physics.gravity.y;
            return deceleration > 0f ? vehicle.speed * vehicle.speed / (2f * deceleration) : 0f;
        }

        private const float RollingResistance = 0.015f;

        /// <summary>
        /// A positive speed limit with the limiter on wins, times 3.6. Otherwise the top speed is
        /// where the maximum power meets rolling resistance m·g·0.015 alone, with no air drag.
        /// Without a rigidbody the result is 0.
        /// </summary>
        public static float MaxSpeedInKmPerHour(VehicleBase vehicle)
        {
            if (vehicle is VPVehicleController controller && controller.speedControl.speedLimiter && controller.speedControl.speedLimit > 0f)
                return controller.speedControl.speedLimit * 3.6f;

            float maxPowerInWatts = 0f;
            // Power is torque × rpm × π/30: 300 N·m at 4000 rpm is about 125.7 kW. An electric
            // motor's maxPower is taken in kW.
            if (vehicle.GetInternalObject(typeof(VehiclePhysics.Engine)) is VehiclePhysics.Engine engine)
                maxPowerInWatts = Mathf.Max(engine.settings.idleRpmTorque * engine.settings.idleRpm, engine.settings.peakRpmTorque * engine.settings.peakRpm) * Mathf.PI / 30f;
            else if (vehicle.GetInternalObject(typeof(ElectricMotor)) is ElectricMotor motor)
                maxPowerInWatts = motor.settings.maxPower * 1000f;

            Rigidbody rb = vehicle.cachedRigidbody != null ? vehicle.cachedRigidbody : vehicle.GetComponent<Rigidbody>();
            float resistance = (rb != null ? rb.mass : 0f) * -Physics.gravity.y * RollingResistance;
            return resistance > 0f ? maxPowerInWatts / resistance * 3.6f : 0f;
        }

        /// <summary>
        /// Any nonzero data value reads as true; the same holds for EngineStalled below.
        /// </summary>
        public static bool IsEngineWorking(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineWorking) != 0;
        }

        public static bool IsEngineStalled(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineStalled) != 0;
        }
    }
}
