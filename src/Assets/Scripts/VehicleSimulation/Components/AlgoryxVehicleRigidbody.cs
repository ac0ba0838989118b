/*
 * Wraps the AGX rigid body of a vehicle so the component model can read its mass and speed, push
 * it with forces and move it. The constructor treats the body's parent as the vehicle root and
 * caches the local pose of every RigidBody and Constraint under that root. Translate reuses these
 * cached poses to place the whole assembly at a new pose. NotifyCollision forwards AGX contacts to
 * OnAlgoryxCollision.
 */
using System;
using AGXUnity;
using AGXUnity.Utils;
using Leap.Unity;
using UnityEngine;

namespace VehicleDynamics.Components
{
    using agxCollide;
    using ComponentBasedModel;

    public class AlgoryxVehicleRigidbody : IVehicleRigidbody, IComponent
    {
        private readonly Transform _vehicleRigidbodyTransform;
        private RigidBody _vehicleRigidbody;
        private RigidBody[] _allRigidbodies;
        private Constraint[] _allConstraint;
        private Transform _fakeVehicle;
        private LocalTransforms[] _cachedRbTransforms;
        private LocalTransforms[] _cachedConstraintsTransforms;
        /// <summary>
        /// Local position and rotation of one body or constraint, captured once at construction.
        /// </summary>
        private struct LocalTransforms
        {
            public Vector3 position;
            public Quaternion rotation;

            public LocalTransforms(Vector3 transformLocalPosition, Quaternion transformLocalRotation)
            {
                position = transformLocalPosition;
                rotation = transformLocalRotation;
            }
        }
        public RigidBody VehicleRigidbody => _vehicleRigidbody;
        public RigidBody[] AllRigidbodies => _allRigidbodies;


        public AlgoryxVehicleRigidbody(Transform vehicleRigidbodyTransform)
        {
            _vehicleRigidbodyTransform = vehicleRigidbodyTransform;
            // Requires the given transform to have a parent, because every child search below
            // starts from it.
            _fakeVehicle = vehicleRigidbodyTransform.parent;
            _vehicleRigidbody = vehicleRigidbodyTransform.GetComponent<RigidBody>();
            _allRigidbodies = _fakeVehicle.GetComponentsInChildren<RigidBody>();
            _allConstraint = _fakeVehicle.GetComponentsInChildren<Constraint>();
            _cachedRbTransforms = new LocalTransforms[_allRigidbodies.Length];
            _cachedConstraintsTransforms = new LocalTransforms[_allConstraint.Length];
            // Cache entries share indexes with _allRigidbodies and _allConstraint, and Translate
            // relies on these parallel arrays staying aligned.
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _cachedRbTransforms[i] = new LocalTransforms(
                    _allRigidbodies[i].transform.localPosition,
                    _allRigidbodies[i].transform.localRotation
                    );
            }
            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _cachedConstraintsTransforms[i] = new LocalTransforms(
                    _allConstraint[i].transform.localPosition,
                    _allConstraint[i].transform.localRotation
                    );
            }
        }


        /// <summary>
        /// Read from the AGX mass properties of the main body, not from a Unity Rigidbody.
        /// </summary>
        public float Mass => _vehicleRigidbody.MassProperties.Mass.Value;

        public Quaternion InertiaTensorRotation { get; }
        public Vector3 IntertiaTensor { get; }

        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;
        public event Action<GeometryContact, Tags[]> OnAlgoryxCollision;

        public void NotifyCollision(GeometryContact geometryContact, Tags[] tags)
        {
            OnAlgoryxCollision?.Invoke(geometryContact, tags);
        }

        public float SpeedInMeterPerSecond()
        {
            // Returns 0 when the transform had no RigidBody component.
            if (_vehicleRigidbody != null)
                return (float)_vehicleRigidbody.Native.getVelocity().length();

            return 0;
        }
        /// <summary>
        /// Rounded to whole km/h; for example, 4.2 m/s becomes 15.12, which rounds to 15.
        /// </summary>
        public float SpeedInKilometersPerHour() => Mathf.Round(SpeedInMeterPerSecond() * 3.6f);

        public void AddRelativeForce(Vector3 forceVector)
        {
            // TransformDirection turns the vehicle-local vector into world space, and ToHandedVec3
            // converts it to AGX's coordinate handedness before the force is added.
            _vehicleRigidbody.Native.addForce(_vehicleRigidbodyTransform.TransformDirection(forceVector).ToHandedVec3());
        }

        public void AddChildAndResetItsLocalPositionAndRotation(Transform other)
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(_vehicleRigidbodyTransform, other);
        }

        /// <summary>
        /// Moves the root, then sets each native body pose by passing its cached local pose through
        /// the root's new transform, so the bodies keep their layout. Constraints only get their
        /// cached local transforms restored.
        /// </summary>
        public void Translate(Vector3 pos, Quaternion rot)
        {
            _fakeVehicle.position = pos;
            _fakeVehicle.rotation = rot;
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].Native.setPosition(_fakeVehicle.TransformPoint(_cachedRbTransforms[i].position).ToHandedVec3());
                _allRigidbodies[i].Native.setRotation(_fakeVehicle.TransformRotation(_cachedRbTransforms[i].rotation).ToHandedQuat());
            }
            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _allConstraint[i].transform.localPosition = _cachedConstraintsTransforms[i].position;
                _allConstraint[i].transform.localRotation = _cachedConstraintsTransforms[i].rotation;
            }
        }
    }
}
