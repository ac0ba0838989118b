using System;

namespace VehicleDynamics.EngineTempSerializedSettings {
    /// <summary>
    /// The engine temperature settings of a vehicle in the vehicle database (read by its temperature gauge): the
    /// lowest temperature that the gauge shows and the one at which the engine breaks down (degrees Celsius).
    /// </summary>
    [Serializable]
    public class Settings
    {
        public int minTemp = 40;
        public int breakdownTemp = 120;
    }
}
