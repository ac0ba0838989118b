using System;
using VehicleDynamics;

namespace VehicleDatabase.DataModel
{
    /// <summary>The motor vehicle of a user vehicle in the database: the settings it is built with.</summary>
    [Serializable]
    public class MotorVehicle
    {
        public SerializedSettings SerializedSettings = new SerializedSettings();
    }
}
