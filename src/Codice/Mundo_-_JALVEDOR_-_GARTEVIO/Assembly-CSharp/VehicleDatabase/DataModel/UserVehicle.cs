using System;

namespace VehicleDatabase.DataModel
{
    /// <summary>A vehicle that the trainee can drive: its id (UserVehicleId), the key that the menus and exercises name it by, and its AGX parameters.</summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public MotorVehicle motorVehicle = new MotorVehicle();
        /// <summary>The AGX machine's parameters on the deformable terrain (none: the terrain keeps its own material).</summary>
        public VehicleDynamics.AGXVehicleParametersData AGXVehicleParameters;
    }
}
