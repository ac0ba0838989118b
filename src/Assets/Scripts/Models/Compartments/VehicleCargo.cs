/*
 * Models a cargo load that rides on the vehicle's own rigidbody rather than on a separate body.
 * Init captures, once, the vehicle's empty mass, its centre-of-mass transform, that transform's
 * original local position and the default inertia tensor, and it removes any VPSolidCargo child.
 * SetMass adds the cargo mass to that base mass. SetLocalPosition moves the centre of mass toward
 * the cargo in proportion to the cargo's share of the total mass and rescales the inertia tensor.
 * Init must run before either setter, and SetLocalPosition should follow SetMass, because only
 * SetLocalPosition refreshes the centre of mass and the tensor.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class VehicleCargo : BaseSolidCargo
    {
        private VehicleBase _vehicleBase;

        [SerializeField]
        private Transform com;

        private Rigidbody parentRb;
        private float baseMass;
        private Vector3 vehicleCoMOriginal;
        private Vector3 inertiaTensorOriginal;
        private Quaternion inertiaTensorRotationOriginal;
        private bool hasInit;

        public override Vector3 LocalPosition => transform.localPosition;

        public override float Mass => mass;

        public override Cargo.Type CargoType => Cargo.Type.Vehicle;

        public override void Init(VehicleBase vehicleBase)
        {
            // The guard stops a second call from re-capturing the cached originals from a body
            // that is already loaded.
            if (hasInit) { return; }
            _vehicleBase = vehicleBase;
            parentRb = _vehicleBase.GetComponent<Rigidbody>();
            baseMass = parentRb.mass;
            // Replaces any serialized com with the vehicle's own centre-of-mass transform, so the
            // cargo moves that transform directly.
            com = _vehicleBase.centerOfMass;
            vehicleCoMOriginal = com.localPosition;
            CacheInertiaTensor();

            DestroyVPSolidCargo();

            hasInit = true;
        }

        private void CacheInertiaTensor()
        {
            // The previous kinematic flag is restored afterwards, so the caller's body state is
            // unchanged.
            bool isKinematic = parentRb.isKinematic;
            parentRb.isKinematic = false;
            parentRb.ResetInertiaTensor();

            inertiaTensorOriginal = parentRb.inertiaTensor;
            inertiaTensorRotationOriginal = parentRb.inertiaTensorRotation;
            parentRb.isKinematic = isKinematic;
        }

        private void DestroyVPSolidCargo()
        {
            var cargo = _vehicleBase.GetComponentInChildren<VPSolidCargo>();
            if (cargo != null)
            {
                GameObject.Destroy(cargo.gameObject);
            }
        }

        public override void SetMass(float m)
        {
            mass = m;
            parentRb.mass = baseMass + mass;
        }


        public override void SetLocalPosition(Vector3 localPosition)
        {
            transform.localPosition = localPosition;
            // This is the cargo's share of the total mass. For a base of 1000 and cargo of 250 the
            // factor is 0.2, so a CoM starting at (0,0,0) with cargo at (0,0,-5) ends at (0,0,-1).
            var factor = mass / (baseMass + mass);
            Vector3 localPositions = localPosition;
			com.localPosition = Vector3.Lerp(vehicleCoMOriginal, localPositions, factor);
            SetInertiaTensor();
        }

        private void SetInertiaTensor()
        {
            if (!parentRb.isKinematic)
            {
                // The scale is total mass over base mass and never drops below 1, so 1250 over
                // 1000 gives 1.25 times the cached tensor. Kinematic bodies are left untouched.
                float tensorScale = Mathf.Max(parentRb.mass / baseMass, 1f);
                parentRb.inertiaTensor = tensorScale * inertiaTensorOriginal;
                parentRb.inertiaTensorRotation = inertiaTensorRotationOriginal;
            }
        }

        public override Rigidbody CargoBody => parentRb;
    }
}
