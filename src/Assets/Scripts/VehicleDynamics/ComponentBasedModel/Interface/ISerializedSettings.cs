/*
 * Carries read-only vehicle settings for drag, cargo, stalling, drive, differential lock, low
 * range ratio, speed, RPM and mixer. Receivers take the whole bundle through ApplySettings.
 */
using UnityEngine;

namespace VehicleDynamics {
    public interface ISerializedSettings
    {
        Vector3 AsimetricDragCoefficient { get; }
        VehicleDynamics.Cargo.Settings CargoSettings { get; }
        bool CanStall { get; }
        bool Has4WheelDrive { get; }
        bool HasDifferentialLock { get; }
        float LowRangeGearRatio { get; }
        SpeedSerializedSettings.Settings SpeedSettings { get; }
        RPMSerializedSettings.Settings RPMSettings { get; }
        bool HasMixer { get; }
    }

    public interface ISerializedSettingsReceiver 
    {
        void ApplySettings(ISerializedSettings settings);
    }

}
