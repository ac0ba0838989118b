/*
 * Serializable vehicle entry: a numeric id for lookup, a key that names its per-vehicle resources,
 * motor settings and AGX parameters.
 */
using System;

namespace VehicleDatabase.DataModel
{
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public MotorVehicle motorVehicle = new MotorVehicle();
        public VehicleDynamics.AGXVehicleParametersData AGXVehicleParameters;
    }
}
