using System;

namespace VehicleDynamics.SpeedSerializedSettings {
    /// <summary>
    /// The speed settings of a vehicle in the vehicle database (read by its speedometer).
    /// </summary>
    [Serializable]
    public class Settings : DashboardSettings
    {
    }
}
