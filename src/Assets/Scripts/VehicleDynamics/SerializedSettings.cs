using System;

namespace VehicleDynamics
{
    /// <summary>The settings of a vehicle as the vehicle database holds them: its cargo and the speed limit set for it.</summary>
    [Serializable]
    public class SerializedSettings
    {
        public Cargo.Settings CargoSettings = new Cargo.Settings();
        public int SpeedLimit;
    }
}
