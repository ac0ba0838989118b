/*
 * A serializable settings class with no fields.
 */
using System;

namespace VehicleDynamics.RPMSerializedSettings {
    [Serializable]
    public class Settings
    {
    }
}
