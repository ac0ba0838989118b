using System;

namespace VehicleDatabase.DataModel
{
    /// <summary>A vehicle that the trainee can drive: its id (UserVehicleId) and the key that the menus and exercises name it by.</summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public MotorVehicle motorVehicle = new MotorVehicle();
    }
}
