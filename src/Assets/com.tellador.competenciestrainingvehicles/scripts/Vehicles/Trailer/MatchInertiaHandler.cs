/*
 * Copies the front body's inertia tensor, scaled by the mass ratio, and its rotation onto this
 * vehicle's body. A 1000 kg body behind a 2000 kg one gets half the tensor. It skips missing
 * bodies or a non-positive front mass.
 */
using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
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
