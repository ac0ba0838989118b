/*
 * Serializable root of the user data: a list of user vehicles, initially empty.
 */
using System;
using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    [Serializable]
    public class UserData
    {
        public List<UserVehicle> userVehicles = new List<UserVehicle>();
    }
}
