using UnityEngine;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// The sensors of a machine as its dashboard, the data bus and the infractions read them: speed, distance and
    /// time driven, engine revolutions, temperatures and pressures, brake, attitude and accelerations of the body.
    /// </summary>
    public interface ISensorController
    {
        float SpeedInKmPerHour { get; }

        /// <summary>Speed over the machine's top speed, 0 to 1.</summary>
        float SpeedNormalized { get; }

        float MeanSpeedInKmPerHour { get; }

        float DistanceTraveledInMeters { get; }

        float DistanceTraveledInKilometers { get; }

        /// <summary>The odometer, in kilometres.</summary>
        float DistanceRecorder { get; }

        float TimeInSeconds { get; }

        float TimeInMinutes { get; }

        /// <summary>Engine revolutions over the engine's top revolutions, 0 to 1.</summary>
        float RpmNormalized { get; }

        /// <summary>Engine coolant temperature, in °C.</summary>
        float EngineTemperature { get; }

        float EngineTemperatureNorm { get; }

        /// <summary>Engine oil temperature, in °C.</summary>
        float OilTemperature { get; }

        /// <summary>Engine oil pressure, in bar.</summary>
        float OilPressure { get; }

        float HydraulicOilTemperature { get; }

        float HydraulicOilTemperatureNorm { get; }

        float TransmissionOilTemperatureNorm { get; }

        /// <summary>Level of the exhaust fluid (DEF) tank, 0 to 1.</summary>
        float DefLiquidLevelNorm { get; }

        /// <summary>Brake pressure, in bar.</summary>
        float BrakePressure { get; }

        /// <summary>The engine runs with the machine stopped and the throttle released.</summary>
        bool EngineIdling { get; }

        /// <summary>The machine rolls in gear with the throttle released: the engine brakes it.</summary>
        bool EngineInertia { get; }

        /// <summary>The brake is pressed with the machine moving.</summary>
        bool BrakeInMovement { get; }

        /// <summary>Pitch, yaw and roll of the body in degrees, each from -180 to 180.</summary>
        Vector3 RotationRaw { get; }

        /// <summary>Acceleration of the body in its own axes, in g.</summary>
        Vector3 LocalAccelerationNormalized { get; }

        /// <summary>Acceleration of the body in its own axes in g, smoothed and each axis within -1 and 1, for a motion platform.</summary>
        Vector3 LocalAccelerationForPlatform { get; }
    }
}
