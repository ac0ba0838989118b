using System;

namespace VehicleDynamics.SpeedSerializedSettings {
    [Serializable]
    public class Settings : DashboardSettings
    {
    }
}
