/*
 * Vehicle with a configurable top speed, 80 km/h by default, and a physics-derived braking
 * distance that is 0 without physics.
 */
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

        // A trailer stays where its joint put it, behind the vehicle in front
        public override void Reposition(Vector3 position, Quaternion rot)
        {
            // The requested position and rotation are ignored; the physics vehicle's current pose
            // is passed to the base instead.
            base.Reposition(vehicleBase.transform.position, vehicleBase.transform.rotation);
        }
    }
}
