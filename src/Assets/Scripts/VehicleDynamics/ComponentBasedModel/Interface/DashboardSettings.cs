using System;

namespace VehicleDynamics {
    /// <summary>
    /// The range of a dial of a vehicle's dashboard in the vehicle database: the values from ValueMin to ValueMax, shown
    /// from the needle's MinValueRotation to its MaxValueRotation (degrees).
    /// </summary>
    [Serializable]
    public class DashboardSettings
    {
        public int ValueMin;
        public int ValueMax = 140;
        public float MinValueRotation = 135f;
        public float MaxValueRotation = -135f;
    }
}
