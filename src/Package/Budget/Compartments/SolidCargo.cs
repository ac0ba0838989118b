/*
 * Represents cargo as its own rigidbody fastened to the parent rigidbody with a FixedJoint. Init
 * creates the body and the joint at runtime, hidden and not saved in the editor, then sets mass
 * and position, removes the VariableCargo component, and only after that connects the joint.
 * SetMass clamps the load into the payload range, and SetLocalPosition moves both the transform
 * and the joint anchors.
 */
using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class SolidCargo : BaseSolidCargo
    {
        [Header ("Joint Settings")]
        public Vector3 localPosition;
        private FixedJoint joint;
        private Rigidbody rb;
        private VehicleBase vehicle;
        private bool hasInit = false;

        public override float Mass => mass;

        public override Cargo.Type CargoType => Cargo.Type.Bucket;

        public override Vector3 LocalPosition => localPosition;
        public Rigidbody ConnectedBody => joint.connectedBody;

        public override Rigidbody CargoBody => rb;

        public override void Init(VehicleBase vehicleBase)
        {
            if (hasInit) { return; }

            // This lookup happens before this object's own Rigidbody is added, because
            // GetComponentInParent also checks this GameObject and would otherwise return the new
            // body.
            var parentRb = GetComponentInParent<Rigidbody>();
            rb = gameObject.AddComponent<Rigidbody>();
            rb.hideFlags = HideFlags.DontSaveInEditor | HideFlags.NotEditable;

            SetMass(mass);

            joint = gameObject.AddComponent<FixedJoint>();
            joint.hideFlags = HideFlags.DontSaveInEditor | HideFlags.NotEditable;
            // Automatic anchor configuration is off so the anchors written in SetLocalPosition
            // stay as set.
            joint.autoConfigureConnectedAnchor = false;
            joint.anchor = Vector3.zero;
            localPosition = middle;
            SetLocalPosition(localPosition);

            vehicle = GetComponentInParent<VehicleBase>();
            DestroyVPSolidCargo();

            joint.connectedBody = parentRb;

            hasInit = true;
        }


        public override void SetMass(float m)
        {
            // Mass stays above zero and at most payload: with a payload of 500, 800 becomes 500
            // and 0 becomes 0.0001.
            mass = Mathf.Clamp(m, 0.0001f, payload);
            rb.mass = mass;
        }

        public override void SetLocalPosition(Vector3 localPosition)
        {
            this.localPosition = localPosition;
            transform.localPosition = localPosition;
            // For example, localPosition (1,2,3) gives connectedAnchor (0,0,3) on the parent and
            // anchor (-1,-2,0) on the cargo body.
            joint.connectedAnchor = Vector3.forward * localPosition.z;
            var jointPos = localPosition;
            jointPos.z = 0;
            jointPos.x *= -1;
            jointPos.y *= -1;
            joint.anchor = jointPos;
        }

        private void DestroyVPSolidCargo()
        {
            var cargo = vehicle.GetComponentInChildren<VehiclePhysics.Utility.VariableCargo>();
            if (cargo != null)
            {
                GameObject.Destroy(cargo);
            }
        }
    }
}
