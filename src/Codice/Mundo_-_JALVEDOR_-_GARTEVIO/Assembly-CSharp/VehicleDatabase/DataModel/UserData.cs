using System;
using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    /// <summary>The user's part of the vehicle database: the vehicles that the trainee can drive.</summary>
    [Serializable]
    public class UserData
    {
        public List<UserVehicle> userVehicles = new List<UserVehicle>();
    }
}
