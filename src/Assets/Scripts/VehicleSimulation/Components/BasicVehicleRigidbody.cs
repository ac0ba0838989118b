using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Components
{
    public class BasicVehicleRigidbody : IVehicleRigidbody, IComponent
    {
        public float Mass { get; }
        public Quaternion InertiaTensorRotation { get; }
        public Vector3 IntertiaTensor { get; }

        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;
        public float SpeedInMeterPerSecond() => 0;
        public float SpeedInKilometersPerHour() => 0;
        /// <summary>
        /// Forces are ignored.
        /// </summary>
        public void AddRelativeForce(Vector3 forceVector)
        {
        }
    }
}
