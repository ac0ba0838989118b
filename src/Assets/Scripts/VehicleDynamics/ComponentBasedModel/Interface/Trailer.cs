using UnityEngine;

namespace VehicleDynamics
{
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
