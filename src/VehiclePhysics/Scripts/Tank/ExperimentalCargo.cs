/*
 * Hangs a separate Rigidbody of adjustable mass on its GameObject and welds it with a FixedJoint
 * to the nearest Rigidbody found from the parent lookup. localPosition is the attachment point in
 * the connected body's space and anchor is the point on this object. Init runs on each enable, and
 * Update reapplies both points and the mass every frame, so inspector edits take effect while
 * playing.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ExperimentalCargo : MonoBehaviour
    {
        public float mass = 1000f;

        FixedJoint joint;
        public Vector3 localPosition;
        public Vector3 anchor;
        Rigidbody parentRb;
        Rigidbody rb;
        private void OnEnable()
        {
            Init();
        }

        public void Init()
        {
            // The parent lookup runs before this object's own Rigidbody is added, because
            // GetComponentInParent also searches this GameObject.
            if (parentRb == null)
                parentRb = GetComponentInParent<Rigidbody>();

            if (rb == null)
                rb = gameObject.AddComponent<Rigidbody>();
            // The added components are locked in the inspector and not saved with the scene, so
            // Init recreates them on a later enable.
            rb.hideFlags = HideFlags.NotEditable | HideFlags.DontSaveInEditor;

            SetMass(this.mass);
            if (joint == null)
                joint = gameObject.AddComponent<FixedJoint>();
            joint.hideFlags = HideFlags.NotEditable | HideFlags.DontSaveInEditor;
            // Auto-configuration is off so the connected anchor comes from localPosition rather
            // than from the current pose.
            joint.autoConfigureConnectedAnchor = false;
            joint.anchor = Vector3.zero;
            SetLocalPosition(this.localPosition);
            joint.connectedBody = parentRb;
        }

        public void SetMass(float m)
        {
            // The mass is floored so it stays positive, e.g. 0 becomes 0.0001.
            m = Mathf.Max(0.0001f, m);
            mass = m;
            rb.mass = m;
        }

        private void Update()
        {
            joint.connectedAnchor = localPosition;
            joint.anchor = anchor;
            rb.mass = mass;
        }

        public void SetLocalPosition(Vector3 localPosition)
        {
            this.localPosition = localPosition;
            joint.connectedAnchor = localPosition;
        }


        private void OnDrawGizmos()
        {
            if (parentRb == null)
                return;
            Gizmos.matrix = parentRb.transform.localToWorldMatrix;
            Gizmos.DrawSphere(localPosition, 0.1f);

            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawSphere(anchor, 0.1f);
        }
    }
}
