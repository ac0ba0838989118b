/*
 * Adapts the physics vehicle's rigidbody and impact callbacks to IVehicleRigidbody.
 * SetVehiclePhysics stores the vehicle and its cached rigidbody and subscribes to the vehicle's
 * impact and raw-collision events. From then on, each impact is turned into CollisionData and each
 * raw collision passes on the last contacted collider. Until SetVehiclePhysics runs, both
 * references are null and every member that reads them throws NullReferenceException.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
	public class VehicleRigidbody : IVehicleRigidbody, IVehiclePhysicsReliant {

        private Rigidbody rb;
        private VehicleBase vehicle;

        public event System.Action<CollisionData> OnVehicleCollision;
        public event System.Action<Collider> OnVehicleRawCollision;
        public event System.Action<Collider> OnVehicleTrigger;

        #region IVehicleRigidbody implementation

        public float Mass { get { return rb.mass; } }

        public Vector3 IntertiaTensor { get { return rb.inertiaTensor; } }

        public Quaternion InertiaTensorRotation { get { return rb.inertiaTensorRotation; } }

        /// <summary>
        /// Reads the integer at channel 1, value 0 of the vehicle's data and converts it with
        /// Utils.ODBII2Float and a factor of 1000. The result keeps its sign.
        /// </summary>
        public float SpeedInMeterPerSecond()
        {
            return Utils.ODBII2Float(GetData(1, 0), 1000f);
        }

        /// <summary>
        /// The absolute value drops the direction: -5 m/s becomes 18 km/h, the same as +5 m/s.
        /// </summary>
        public float SpeedInKilometersPerHour()
        {
            return Mathf.Abs(SpeedInMeterPerSecond() * 3.6f);
        }

        public void AddRelativeForce(Vector3 forceVector)
        {
            vehicle.cachedRigidbody.AddRelativeForce(forceVector);
        }
        #endregion

        /// <summary>
        /// CollisionData is built only when someone is subscribed. The impact speed is the
        /// magnitude of the local impact velocity, and the local contact point is converted to
        /// world space before it is stored.
        /// </summary>
        private void ProcessImpact()
        {
            if (OnVehicleCollision != null)
            {
                float speedInMeterPerSecond = vehicle.localImpactVelocity.magnitude;                                
                Collider lastCollider = vehicle.lastImpactedCollider;
                Vector3 localContactPoint = vehicle.localImpactPosition;
                Vector3 vehicleImpactPosition = vehicle.transform.TransformPoint(localContactPoint);

                CollisionData data = new CollisionData(speedInMeterPerSecond, lastCollider, vehicleImpactPosition);

                OnVehicleCollision.Invoke(data);
            }            
        }

        /// <summary>
        /// Forwards the vehicle's last contacted collider only when there are listeners.
        /// </summary>
        private void OnRawCollision()
        {
            if(OnVehicleRawCollision != null)
            {
                OnVehicleRawCollision.Invoke(vehicle.lastContactedCollider);
            }
        }

        #region IVehiclePhysicsReliant implementation

        /// <summary>
        /// Subscribes to the vehicle's events without unsubscribing anything, so calling this twice
        /// attaches the handlers twice and each impact raises OnVehicleCollision twice.
        /// </summary>
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            this.vehicle = vehiclebase;
            this.rb = vehicle.cachedRigidbody;
            vehicle.onImpact += ProcessImpact;
            vehicle.onRawCollision += OnRawCollision;
        }

        /// <summary>
        /// Thin accessor to the vehicle's data bus, keyed by channel and value index.
        /// </summary>
        protected int GetData(int idChannel,  int idValue)
        {
            return vehicle.data.Get(idChannel, idValue);
        }

        #endregion
    }
}
