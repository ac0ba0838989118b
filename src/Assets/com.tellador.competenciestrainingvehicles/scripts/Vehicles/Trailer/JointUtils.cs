/*
 * Couples two vehicles with a ConfigurableJoint between the front vehicle's Behind descriptor and
 * the behind vehicle's Front descriptor. Both descriptors are found once, at construction; if
 * either is missing, Reposition and Connect do nothing. Reposition snaps the behind vehicle to the
 * front's rotation and moves it so the two joint points meet, and Connect then adds the joint.
 * Disconnect removes the joint, and Dispose also destroys the front descriptor's object.
 */
using UnityEngine;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    public class JointUtils
    {
        private readonly VehicleBase _front;
        private readonly VehicleBase _behind;
        private readonly JointDescriptor _frontVehicleJoint;
        private readonly JointDescriptor _behindVehicleJoint;
        private ConfigurableJoint _joint;

        private JointUtils(VehicleBase front, VehicleBase behind)
        {
            _front = front;
            _behind = behind;
            _frontVehicleJoint = GetBehindJointDescritor(front);
            _behindVehicleJoint = GetJointDescriptor(behind, JointDescriptor.Position.Front);
        }

        public static JointUtils Create(VehicleBase front, VehicleBase behind)
        {
            return new JointUtils(front, behind);
        }

        public static JointDescriptor GetBehindJointDescritor(VehicleBase vehicle)
        {
            return GetJointDescriptor(vehicle, JointDescriptor.Position.Behind);
        }

        public void Reposition()
        {
            if (!HasJoints())
            {
                return;
            }

            Transform behind = _behind.transform;
            behind.rotation = _front.transform.rotation;
            // Rotation comes first because the behind point's world position depends on it; moving
            // by the gap between the points then makes them coincide. Example: front point at
            // (0,0,-3) and behind point at (0,0,-2.5) move the behind vehicle by (0,0,-0.5).
            behind.position += _frontVehicleJoint.jointPosition.position - _behindVehicleJoint.jointPosition.position;
        }

        public void Connect()
        {
            // Returns when a joint already exists, so an instance creates at most one joint.
            if (_joint != null || !HasJoints())
            {
                return;
            }

            _joint = _behind.gameObject.AddComponent<ConfigurableJoint>();
            // Uses the Rigidbody on the front vehicle's own object. If there is none,
            // connectedBody is null and Unity fixes the joint to world space.
            _joint.connectedBody = _front.GetComponent<Rigidbody>();
            _joint.autoConfigureConnectedAnchor = false;
            // Each anchor is computed in its own body's local space from the points' current world
            // positions, so calling Reposition first makes both anchors describe the same world
            // point.
            _joint.anchor = _behind.transform.InverseTransformPoint(_behindVehicleJoint.jointPosition.position);
            _joint.connectedAnchor = _front.transform.InverseTransformPoint(_frontVehicleJoint.jointPosition.position);
        }

        public void Disconnect()
        {
            if (_joint == null)
            {
                return;
            }

            // Unity defers Object.Destroy to the end of the frame, but the field is cleared now so
            // Connect can add a new joint.
            Object.Destroy(_joint);
            _joint = null;
        }

        public void Dispose()
        {
            Disconnect();
            if (_frontVehicleJoint != null)
            {
                // Destroys the whole game object that holds the front vehicle's Behind descriptor.
                Object.Destroy(_frontVehicleJoint.gameObject);
            }
        }

        private bool HasJoints()
        {
            return _frontVehicleJoint != null && _behindVehicleJoint != null;
        }

        private static JointDescriptor GetJointDescriptor(VehicleBase vehicle, JointDescriptor.Position position)
        {
            // Returns the first descriptor with the matching position in child order, inactive
            // included, or null when there is none.
            foreach (JointDescriptor joint in vehicle.GetComponentsInChildren<JointDescriptor>(true))
            {
                if (joint.pos == position)
                {
                    return joint;
                }
            }
            return null;
        }
    }
}
