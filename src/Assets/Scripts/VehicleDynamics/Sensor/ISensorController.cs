/*
 * Read-only view of the vehicle's measured state. It covers speed, distance and time in several
 * units; engine, oil, hydraulic, transmission and fluid readings; brake pressure; idling, inertia
 * and braking flags; and raw rotation and local acceleration vectors, including one for a
 * platform. Several values come both as raw readings and in separate normalized forms.
 */
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public interface ISensorController
    {
        float SpeedInKmPerHour { get; }

        float SpeedNormalized { get; }

        float MeanSpeedInKmPerHour { get; }

        float DistanceTraveledInMeters { get; }

        float DistanceTraveledInKilometers { get; }

        float DistanceRecorder { get; }

        float TimeInSeconds { get; }

        float TimeInMinutes { get; }

        float RpmNormalized { get; }

        float EngineTemperature { get; }

        float EngineTemperatureNorm { get; }

        float OilTemperature { get; }

        float OilPressure { get; }

        float HydraulicOilTemperature { get; }

        float HydraulicOilTemperatureNorm { get; }

        float TransmissionOilTemperatureNorm { get; }

        float DefLiquidLevelNorm { get; }

        float BrakePressure { get; }

        bool EngineIdling { get; }

        bool EngineInertia { get; }

        bool BrakeInMovement { get; }

        Vector3 RotationRaw { get; }

        Vector3 LocalAccelerationNormalized { get; }

        Vector3 LocalAccelerationForPlatform { get; }
    }
}
