using System;
using Perception;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The user vehicle built on Vehicle Physics Pro: the root of the trainee's vehicle (a motor vehicle or one of its
    /// trailers), with its dynamics (the Vehicle on the root) under which hang its physics and its 3D model.
    /// </summary>
    public abstract class BaseUserVehicle : MonoBehaviour, IUserVehicle
    {
        private UserVehicleBehaviourManager _userVehicleBehaviourManager;

        public int Id { get; set; }

        public bool IsReady { get; private set; }

        public IVehicle Dynamics { get; set; }

        public VehiclePhysics.VehicleBase VehicleBase => Dynamics.VehicleBase;

        public GameObject Model3D { get; set; }

        public IVehiclePerceptionController PerceptionController { get; private set; }

        public IBreakdownController BreakdownController { get; private set; }

        public bool PhysicsEnabled { get; set; }

        /// <summary>The root of the vehicle.</summary>
        public Transform Transform => transform;

        public virtual void Initialize(Action readyCallback)
        {
            if (Dynamics == null)
            {
                Dynamics = GetComponent<Vehicle>();
            }

            InjectDependencies();
            _userVehicleBehaviourManager = GetComponentInChildren<UserVehicleBehaviourManager>();
            if (_userVehicleBehaviourManager != null)
            {
                _userVehicleBehaviourManager.InitMyself();
                _userVehicleBehaviourManager.InitWithDependencies();
            }

            BreakdownController = Dynamics.GetInteriorComponent<BaseBreakdownController>();
            PerceptionController = Dynamics.GetInteriorComponent<IVehiclePerceptionController>();

            IsReady = true;
            readyCallback?.Invoke();
        }

        public T GetInteriorComponent<T>() where T : class => Dynamics.GetInteriorComponent<T>();

        public T GetComponentInVehicle<T>() where T : class
        {
            return IsReady ? GetComponentInChildren<T>() : null;
        }

        public T[] GetComponentsInVehicle<T>() where T : class
        {
            return IsReady ? GetComponentsInChildren<T>(true) : null;
        }

        public void AddChild(Transform t)
        {
            Model3D.transform.AddChildAndResetItsLocalPositionAndRotation(t);
        }

        public bool IsChild(Transform t)
        {
            return ObjectUtil.IsNotNull(t) && t.IsChildOf(transform);
        }

        public virtual void SetPosition(Vector3 position, Quaternion rotation)
        {
            (Dynamics as Vehicle)?.Reposition(position, rotation);
        }

        public void SetBrakeMultiplier(float multiplier)
        {
            var brakes = GetInteriorComponent<IVehicleBrakes>();
            if (brakes != null)
            {
                brakes.Effectiveness = multiplier;
            }
        }

        public virtual void EnablePhysics()
        {
            SetKinematic(false);
            PhysicsEnabled = true;
        }

        public virtual void DisablePhysics()
        {
            PhysicsEnabled = false;
            SetKinematic(true);
        }

        public virtual void Dispose()
        {
            DisablePhysics();

            _userVehicleBehaviourManager?.Dispose();

            Destroy(Model3D);
        }

        private void SetKinematic(bool isKinematic)
        {
            Rigidbody body = VehicleBase != null ? VehicleBase.cachedRigidbody : null;
            if (body != null)
            {
                body.isKinematic = isKinematic;
            }
        }

        private void FixedUpdate()
        {
            _userVehicleBehaviourManager?.OnFixedUpdate();
        }

        private void Update()
        {
            _userVehicleBehaviourManager?.OnUpdate();
        }

        private void InjectDependencies()
        {
            var myDependencySolver = new DependencySolver(gameObject, DependencySolver.WhereToInject.Childrens);
            myDependencySolver.AddDependency(typeof(IUserVehicleReliant), "SetUserVehicle", this);

            myDependencySolver.Inject();
        }
    }
}
