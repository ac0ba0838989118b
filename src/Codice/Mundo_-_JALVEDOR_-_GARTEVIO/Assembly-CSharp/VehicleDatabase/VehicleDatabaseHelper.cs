/*
 * Menu keys are the names of UserVehicleId's public static literal fields, except Error. IsLiteral
 * keeps only const fields and drops static readonly ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VehicleDatabase
{
    public static class VehicleDatabaseHelper
    {
        public static IEnumerable<string> GetAllMenuKeys()
        {
            return typeof(UserVehicleId).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsLiteral && field.Name != nameof(UserVehicleId.Error))
                .Select(field => field.Name);
        }
    }
}
