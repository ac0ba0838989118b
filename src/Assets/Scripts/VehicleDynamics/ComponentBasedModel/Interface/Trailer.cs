using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A trailer: a vehicle without engine, towed by the vehicle in front of it, which is told of it through
    /// SetVehicleBehind. Its top speed is the one that it is rated for.
    /// </summary>
    public class Trailer : Vehicle
    {
        [SerializeField]
        private float maxSpeedInKmPerHour = 80f;

        public override float TheoricalBrakingDistanceInMeters()
        {
            return vehicleBase != null ? Utils.TheoricalBrakingDistanceInMeters(vehicleBase) : 0f;
        }

        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }
    }
}
