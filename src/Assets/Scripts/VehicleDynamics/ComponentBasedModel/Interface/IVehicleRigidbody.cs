/*
 * A component that exposes mass, the inertia tensor and its rotation, and speed in m/s and km/h.
 * It also applies a relative force and raises events for collisions and triggers.
 */
using System;
using UnityEngine;

namespace VehicleDynamics {
    public interface IVehicleRigidbody : IComponent
    {
        float Mass { get; }
        Quaternion InertiaTensorRotation { get; }
        Vector3 IntertiaTensor { get; }

        float SpeedInMeterPerSecond();
        float SpeedInKilometersPerHour();

        void AddRelativeForce(Vector3 forceVector);

        event Action<CollisionData> OnVehicleCollision;
        event Action<Collider> OnVehicleRawCollision;
        event Action<Collider> OnVehicleTrigger;
    }

}
