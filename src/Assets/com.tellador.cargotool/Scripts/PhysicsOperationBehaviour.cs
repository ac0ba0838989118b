/*
 * Moves an AGX body hierarchy to a new world pose in three stages: it switches physics off, places
 * each native body from its cached local offset, and switches physics back on a few physics steps
 * later. Awake stores the starting pose, and InitRb collects child RigidBody and Constraint
 * components and caches their local transforms. The two-argument Translate repeats that lookup if
 * nothing was found. Switching off unregisters bodies from CollisionsService and zeroes their
 * velocities. DelayedEnablePhysics registers them again and then toggles Transform.hasChanged over
 * three quarter-second waits while IsSpawning stays true. FakePhysicsOperationBehaviour only moves
 * the Transform.
 */
using AGXUnity;
using AGXUnity.Utils;
using TellaDor.Services.Algoryx;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Leap.Unity;

namespace TellaDor.Cargo
{
    /// <summary>
    /// Uso de bragueros: mover rbs y constraints de forma imperativa.
    /// </summary>
    public class PhysicsOperationBehaviour : MonoBehaviour, ISimulationPhysicsOperations
    {
        /// <summary>
        /// Optional: every call on it uses ?., so with no service assigned the bodies are still
        /// moved and toggled, only without registration.
        /// </summary>
        public IAlgoryxCollisionsService CollisionsService;

        /// <summary>
        /// Cacheo de los transformas laterales para calcular la nueva posición inicial de los rb's y constraints.
        /// </summary>
        private LocalTransforms[] _cachedRbTransforms;
        /// <summary>
        /// Index-aligned with _allConstraint, as _cachedRbTransforms is with _allRigidbodies; both
        /// hold the local pose seen when CacheTransforms ran.
        /// </summary>
        private LocalTransforms[] _cachedConstraintsTransforms;

        private static readonly agx.Vec3 _velocityZero = new agx.Vec3(0, 0, 0);

        /// <summary>
        /// Filled from GetComponentsInChildren, so this object's own components count too;
        /// EnablePhysics overwrites entries with their GetInitialized result.
        /// </summary>
        private RigidBody[] _allRigidbodies;
        private Constraint[] _allConstraint;

        private Vector3 _initialPosition;
        private Quaternion _initialRotation;

        /// <summary>
        /// Raised only by the two-argument Translate and cleared at the end of
        /// DelayedEnablePhysics, about 0.75 s plus two physics steps later.
        /// </summary>
        public bool IsSpawning { get; set; }

        private void Awake()
        {
            _initialPosition = transform.position;
            _initialRotation = transform.rotation;
            // initcilize rigid bodies vars...

            InitRb();
        }
        /// <summary>
        /// Set only when at least one body or constraint exists, so an object whose children appear
        /// after Awake gets another lookup on Translate.
        /// </summary>
        bool _initrb = false;

        void InitRb()
        {
            _allRigidbodies = gameObject.GetComponentsInChildren<RigidBody>();
            _allConstraint = gameObject.GetComponentsInChildren<Constraint>();

            // CacheTransforms sizes its arrays from the two just filled, so it must run after
            // them; with neither found the caches stay unassigned.
            if (_allRigidbodies.Length > 0 || _allConstraint.Length > 0)
            {
                CacheTransforms();
                _initrb = true;
            }
        }

        public void Translate(Vector3 pos, Quaternion rot)
        {
            if (!_initrb)
                InitRb();

            // Bodies are disabled and stopped before positions are written, so the move itself is
            // not simulated; re-enabling waits for the coroutine.
            IsSpawning = true;
            EnablePhysics(false);
            this.InternalTranslate(pos, rot);
            StartCoroutine(DelayedEnablePhysics());
        }
        /// <summary>
        /// The two WaitForFixedUpdate yields let two physics steps pass with the bodies still
        /// disabled at their new pose. After enabling, hasChanged is forced true at 0.25 s and 0.5
        /// s and cleared at 0.75 s.
        /// </summary>
        IEnumerator DelayedEnablePhysics()
        {
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
            EnablePhysics(true);
            yield return new WaitForSeconds(0.25f); //when object spawn over another disabled rb
            forceHasMoved(true);
            yield return new WaitForSeconds(0.25f); // when object spawn over another disabled rb
            forceHasMoved(true);
            yield return new WaitForSeconds(0.25f);
            forceHasMoved(false);
            IsSpawning = false;
        }

        public void Translate(Vector3 pos, Quaternion rot, bool makeInitial)
        {
            if (makeInitial)
            {
                _initialPosition = pos;
                _initialRotation = rot;
            }

            EnablePhysics(false);
            this.InternalTranslate(pos, rot);
            StartCoroutine(DelayedEnablePhysics());
        }


        public void Respawn()
        {
            this.Translate(_initialPosition, _initialRotation);
        }

        void forceHasMoved(bool _force)
        {
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].transform.hasChanged = _force;
            }
        }

        /// <summary>
        /// Works in three passes: bodies are resolved and registered or unregistered, constraints
        /// are resolved, then each native body is toggled. Disabling zeroes linear and angular
        /// velocity. Enabling marks the Transform changed, turns merge and split on, and zeroes the
        /// sensor property.
        /// </summary>
        private void EnablePhysics(bool enabled)
        {
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i] = _allRigidbodies[i].GetInitialized<RigidBody>();
                if (enabled)
                {
                    CollisionsService?.RegisterDynamicRigidBody(_allRigidbodies[i], _allRigidbodies[i]
                        .GetComponent<MultiTag>());
                }
                else
                {
                    CollisionsService?.DesregisterDynamicRigidBody(_allRigidbodies[i]);
                }
            }

            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _allConstraint[i] = _allConstraint[i].GetInitialized<Constraint>();
            }

            if (_allRigidbodies == null)
                return;

            const string geomsInsideMSSensorsProp = "geomsInsideMSSensors";
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].Native.setEnable(enabled);

                if (!enabled)
                {
                    _allRigidbodies[i].Native.setVelocity(_velocityZero);
                    _allRigidbodies[i].Native.setAngularVelocity(_velocityZero);
                }
                else
                {
                    //Code to make frontend coherence like a translation
                    _allRigidbodies[i].transform.hasChanged = true;
                    MergeSplitProperties _mergeSplit = _allRigidbodies[i].GetComponent<MergeSplitProperties>();
                    if (_mergeSplit != null)
                    {
                        _mergeSplit.EnableMerge = true;
                        _mergeSplit.EnableSplit = true;
                    }

                    agx.PropertyContainer _propContainer = _allRigidbodies[i].Native.getPropertyContainer();
                    // The property is reset only where the container already has it; none is
                    // created.
                    if (_propContainer.hasPropertyInt(geomsInsideMSSensorsProp))
                    {
                        _propContainer.setPropertyInt(geomsInsideMSSensorsProp, 0);
                    }
                }
            }
        }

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

        /// <summary>
        /// Records the poses at call time, normally from Awake, so every later move rebuilds the
        /// hierarchy in that layout relative to this Transform.
        /// </summary>
        private void CacheTransforms()
        {
            _cachedRbTransforms = new LocalTransforms[_allRigidbodies.Length];
            _cachedConstraintsTransforms = new LocalTransforms[_allConstraint.Length];
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _cachedRbTransforms[i] =
                    new LocalTransforms(_allRigidbodies[i].transform.localPosition,
                        _allRigidbodies[i].transform.localRotation);
            }

            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _cachedConstraintsTransforms[i] =
                    new LocalTransforms(_allConstraint[i].transform.localPosition,
                        _allConstraint[i].transform.localRotation);
            }
        }

        /// <summary>
        /// The root is moved first because TransformPoint and TransformRotation read its new pose.
        /// Example: a cached local position (0, 1, 0) with pos (10, 0, 0) and identity rot gives
        /// (10, 1, 0) before the handed conversion. Constraints only get their cached local pose
        /// back.
        /// </summary>
        private void InternalTranslate(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].Native.setPosition(transform.TransformPoint(_cachedRbTransforms[i].position)
                    .ToHandedVec3());
                _allRigidbodies[i].Native.setRotation(transform
                    .TransformRotation(_cachedRbTransforms[i].rotation).ToHandedQuat());
            }

            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _allConstraint[i].transform.localPosition = _cachedConstraintsTransforms[i].position;
                _allConstraint[i].transform.localRotation = _cachedConstraintsTransforms[i].rotation;
            }
        }
    }

    #region Mock
    /// <summary>
    /// Moves only the Transform, with no bodies, physics toggling or spawn state; makeInitial is
    /// ignored.
    /// </summary>
    public class FakePhysicsOperationBehaviour : MonoBehaviour, ISimulationPhysicsOperations
    {

        public void Translate(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
        }

        public void Translate(Vector3 pos, Quaternion rot, bool makeInitial)
        {
            Translate(pos, rot);
        }

    }

    #endregion
}
