/*
 * Serializable motor vehicle record whose SerializedSettings is non-null by default.
 */
using System;
using VehicleDynamics;

namespace VehicleDatabase.DataModel
{
    [Serializable]
    public class MotorVehicle
    {
        public SerializedSettings SerializedSettings = new SerializedSettings();
    }
}
