/*
 * Returns the first vehicle with the given id, or null when none matches; if ids repeat, the first
 * one wins.
 */
using System.Collections.Generic;
using System.Linq;

namespace VehicleDatabase.DataModel
{
    public static class UserVehicleExtensions
    {
        public static UserVehicle GetById(this IEnumerable<UserVehicle> userVehicles, int id)
        {
            return userVehicles.FirstOrDefault(userVehicle => userVehicle.id == id);
        }
    }
}
