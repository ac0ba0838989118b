/*
 * Serializable engine temperature limits, minimum 40 and breakdown 120 by default.
 */
using System;

namespace VehicleDynamics.EngineTempSerializedSettings {
    [Serializable]
    public class Settings
    {
        public int minTemp = 40;
        public int breakdownTemp = 120;
    }
}
