// Stand-in for Unity's physics module: rigidbodies, colliders and joints as plain value holders; no collision world:
// rays hit the colliders' boxes, and overlapping boxes send trigger and collision messages, without forces.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        Vector3 ownPosition;
        Quaternion ownRotation = Quaternion.identity;
        bool sleeping;

        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public Vector3 inertiaTensor = Vector3.one;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        public RigidbodyConstraints constraints;
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
        }

        // A body on an object moves its transform; one made with new keeps its own pose.
        public Vector3 position
        {
            get => gameObject != null ? transform.position : ownPosition;
            set { if (gameObject != null) transform.position = value; else ownPosition = value; }
        }
        public Quaternion rotation
        {
            get => gameObject != null ? transform.rotation : ownRotation;
            set { if (gameObject != null) transform.rotation = value; else ownRotation = value; }
        }
        /// <summary>
        /// Sets mass on each axis with no rotation, unlike Unity, which computes the tensor from
        /// the body's colliders.
        /// </summary>
        public void ResetInertiaTensor() { inertiaTensor = Vector3.one * mass; inertiaTensorRotation = Quaternion.identity; }

        // A force changes the velocity at once by what one fixed step of Unity's solver would add.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode, mass); sleeping = false; }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(rotation * force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            var frame = rotation * inertiaTensorRotation;
            var local = Quaternion.Inverse(frame) * torque;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse)
                local = new Vector3(local.x / Positive(inertiaTensor.x), local.y / Positive(inertiaTensor.y), local.z / Positive(inertiaTensor.z));
            angularVelocity += Change(frame * local, mode, 1f);
            sleeping = false;
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);

        static float Positive(float v) => v > 0f ? v : 1f;
        static Vector3 Change(Vector3 f, ForceMode mode, float m)
        {
            switch (mode)
            {
                case ForceMode.Force: return f / Positive(m) * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / Positive(m);
                default: return f;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic || sleeping) return;
            var v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            velocity = v;
            position += v * dt;
            // Only the full FreezeRotation stops turning. A single FreezeRotationX, Y or Z flag is
            // ignored here, unlike Unity, which locks that axis alone.
            if (freezeRotation) angularVelocity = Vector3.zero;
            var w = angularVelocity;
            if (w.sqrMagnitude > 0f) rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * rotation;
        }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        // The world box that the collider takes (axis-aligned; rotation is left out)
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    // A wheel's ground contact; with no collision world nothing fills it in.
    public struct WheelHit { }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
        public float separation;
    }

    // What a collision message carries (Collisions.Step sends them)
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class FixedJoint : Joint { }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public struct JointDrive
    {
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public class ConfigurableJoint : Joint
    {
        public Vector3 targetPosition;
        public Quaternion targetRotation = Quaternion.identity;
        public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
        // The joint's frame: its x along axis, its y along secondaryAxis (in the body's local space)
        public Vector3 axis = Vector3.right;
        public Vector3 secondaryAxis = Vector3.up;
        // A drive with a spring moves the body from its pose at the first step to the target (position along x and z,
        // rotation about x), at once with no damper, or that share of the way a step that the spring takes of spring and damper
        public JointDrive xDrive, zDrive, angularXDrive;
        Vector3 restPosition;
        Quaternion restRotation;
        bool rested;

        internal void Drive(float step)
        {
            if (xDrive.positionSpring <= 0f && zDrive.positionSpring <= 0f && angularXDrive.positionSpring <= 0f) return;
            if (!rested) { restPosition = transform.localPosition; restRotation = transform.localRotation; rested = true; }
            var frame = Quaternion.LookRotation(Vector3.Cross(axis, secondaryAxis), secondaryAxis);
            if (xDrive.positionSpring > 0f || zDrive.positionSpring > 0f)
            {
                var offset = new Vector3(xDrive.positionSpring > 0f ? targetPosition.x : 0f, 0f, zDrive.positionSpring > 0f ? targetPosition.z : 0f);
                transform.localPosition = Vector3.Lerp(transform.localPosition, restPosition + frame * offset, Share(xDrive.positionSpring > 0f ? xDrive : zDrive, step));
            }
            if (angularXDrive.positionSpring > 0f)
                transform.localRotation = Quaternion.Slerp(transform.localRotation, restRotation * frame * targetRotation * Quaternion.Inverse(frame), Share(angularXDrive, step));
        }

        static float Share(JointDrive drive, float step) => drive.positionSpring * step / (drive.positionSpring * step + drive.positionDamper);

        // Locked, it holds its anchor on the connected body's: the body turns about the anchor to trail behind it (a towed
        // trailer) and moves at the connected body's velocity.
        internal void Pull()
        {
            var body = GetComponent<Rigidbody>();
            if (connectedBody == null || body == null || body.isKinematic || xMotion != ConfigurableJointMotion.Locked || yMotion != ConfigurableJointMotion.Locked || zMotion != ConfigurableJointMotion.Locked) return;
            Vector3 target = connectedBody.transform.TransformPoint(connectedAnchor), heading = target - transform.position;
            heading.y = 0f;
            if (heading.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
            transform.position = target - transform.rotation * anchor;
            body.velocity = connectedBody.velocity;
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool autoSimulation { get; set; } = true;

        // A ray hits the nearest box (Collider.bounds) of an enabled collider on the mask's layers, triggers too (Unity's
        // default); a box that holds the ray's origin is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                var b = c.bounds;
                if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0 || b.Contains(origin) || !Enters(b, origin, dir, out float d, out Vector3 normal)
                    || d > maxDistance || (hitInfo.collider != null && d >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + dir * d, normal = normal, distance = d, collider = c };
            }
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Where a ray from outside enters the box (the slabs' method), and the normal of the face that it enters by.
        static bool Enters(Bounds b, Vector3 o, Vector3 d, out float t, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-6f) { if (o[i] < b.min[i] || o[i] > b.max[i]) { t = 0f; return false; } continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (Mathf.Min(t1, t2) > near) { near = Mathf.Min(t1, t2); normal = Vector3.zero; normal[i] = d[i] > 0f ? -1f : 1f; }
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            t = near;
            return near <= far && near >= 0f;
        }
        /// <summary>
        /// Always finds nothing and returns 0, unlike Unity, which fills results with the ray's
        /// hits and returns their count.
        /// </summary>
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = -5) => 0;

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        // Moves every non-kinematic rigidbody on an active object by its velocity, then the joints drive and pull; the frame loop calls it after each FixedUpdate pass.
        public static void Simulate(float step)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(step);
            foreach (var joint in Object.FindObjectsOfType<ConfigurableJoint>()) joint.Drive(step);
            foreach (var joint in Object.FindObjectsOfType<ConfigurableJoint>()) joint.Pull();
            Triggers.Step();
            Collisions.Step(ignored);
        }
    }
}
