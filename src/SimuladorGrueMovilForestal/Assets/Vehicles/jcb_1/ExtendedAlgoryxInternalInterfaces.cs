/*
 * Replaces the base Init to build the vehicle rigidbody, transform and size-query helpers, taking
 * the velocity source from a separately assigned Transform.
 */
using UnityEngine;
using VehicleDynamics.Components;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    public class ExtendedAlgoryxInternalInterfaces : AlgoryxInternalInterfaces
    {
        public Transform VehicleVelocityRigidBody;

        public override void Init()
        {
            _vehicleRigidbody = new AlgoryxVehicleRigidbody(VehicleVelocityRigidBody);
            // Each call adds a new VehicleTransformAGX and points it at AlgoryxPhysicsRigidbody
            // through SetBaseTransform.
            _vehicleTransform = AlgoryxPhysicsRigidbody.gameObject.AddComponent<VehicleTransformAGX>();
            _vehicleTransform.SetBaseTransform(AlgoryxPhysicsRigidbody);
            _vehicleSizeQuery = new BasicVehicleSizeQuery();
        }
    }
}
