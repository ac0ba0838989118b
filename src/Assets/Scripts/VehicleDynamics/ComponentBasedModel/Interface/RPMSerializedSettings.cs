using System;

namespace VehicleDynamics.RPMSerializedSettings {
    /// <summary>
    /// The engine speed settings of a vehicle in the vehicle database (read by its tachometer).
    /// </summary>
    [Serializable]
    public class Settings
    {
    }
}
