using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Matches the inertia of a towed vehicle's body to that of the vehicle that tows it, in proportion to their masses,
    /// so that the joint between them holds two bodies of like inertia.
    /// </summary>
    public static class MatchInertiaHandler
    {
        public static void Setup(VehicleBase vehicle, VehicleBase frontVehicle)
        {
            var body = vehicle.GetComponent<Rigidbody>();
            var frontBody = frontVehicle.GetComponent<Rigidbody>();
            if (body == null || frontBody == null || frontBody.mass <= 0f)
            {
                return;
            }

            body.inertiaTensor = frontBody.inertiaTensor * (body.mass / frontBody.mass);
            body.inertiaTensorRotation = frontBody.inertiaTensorRotation;
        }
    }
}
