/*
 * Creates the vehicle's rigidbody wrapper, its AGX transform component and a size query in Init,
 * then serves them by interface type through GetVehicleComponent. Lookups made before Init return
 * null.
 */
using AGXUnity;
using UnityEngine;
using VehicleDynamics.Components;

namespace VehicleDynamics.AGX
{
    public class AlgoryxInternalInterfaces : ComponentBasedModel.BaseVehicleComponent
    {
        public Transform AlgoryxPhysicsRigidbody;
        protected AlgoryxVehicleRigidbody _vehicleRigidbody;
        protected VehicleTransformAGX _vehicleTransform;
        protected BasicVehicleSizeQuery _vehicleSizeQuery;

        public override void Init()
        {
            _vehicleRigidbody = new AlgoryxVehicleRigidbody(AlgoryxPhysicsRigidbody);
            // Adds the transform component to the physics body's game object and then points it at
            // that same transform as its base.
            _vehicleTransform = AlgoryxPhysicsRigidbody.gameObject.AddComponent<VehicleTransformAGX>();
            _vehicleTransform.SetBaseTransform(AlgoryxPhysicsRigidbody);
            _vehicleSizeQuery = new BasicVehicleSizeQuery();
        }

        /// <summary>
        /// Matches T exactly against the three interfaces; any other type, even
        /// AlgoryxVehicleRigidbody itself, returns null.
        /// </summary>
        public override T GetVehicleComponent<T>()
        {
            if (typeof(T) == typeof(IVehicleRigidbody))
                return _vehicleRigidbody as T;
            if (typeof(T) == typeof(IVehicleTransform))
                return _vehicleTransform as T;     
            if (typeof(T) == typeof(IVehicleSizeQuery))
                return _vehicleSizeQuery as T;     

            return null;
        }
    }
}
