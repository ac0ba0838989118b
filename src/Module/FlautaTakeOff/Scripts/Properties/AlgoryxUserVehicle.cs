using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;
using VehiclePhysics;
using Zenject;
using VehicleDynamics.Components;
using VehicleDynamics.Breakdown;
using VehicleDynamics.AGX;
using Perception;

namespace VehicleDynamics
{
    /// <summary>
    /// Class that represents a Vehicle.
    /// </summary>
    public class AlgoryxUserVehicle : MonoBehaviour, IUserVehicle
    {
        //////////////////////////////////////// UNITY BEHAVIOUR MANAGERS ////////////////////////////////////////////
        TellaDor.Vehicles.Container container;

        /// <summary>
        /// PhysicStepsToSteady
        /// PhysicMagnitudeThreshold
        /// Are parameters to know when the physics of vehicles are settled
        /// </summary>
        public int PhysicStepsToSteady = 5000;
        public float PhysicMagnitudeThreshold = 0.01f;

        public int Id
        {
            get; set;
        }

        /// <summary>
        /// To know if the Vehicle is ready.
        /// </summary>
        public bool IsReady
        {
            get;

            private set;
        }

        UserVehicleBehaviourManager _userVehicleBehaviourManager;

        /// <summary>
        /// Adds the child, respecting the parent 
        /// </summary>
        /// <param name="t"></param>
        public void AddChild(Transform t)
        {
            Model3D.transform.AddChildAndResetItsLocalPositionAndRotation(t);
        }

        /// <summary>
        /// Gets a component of the given type from the vehicle.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetComponentInVehicle<T>() where T : class
        {
            // Returns null until Initialize has finished. NetworkIdentity is looked up on the
            // Dynamics object itself rather than under this one, which requires Dynamics to be a
            // MonoBehaviour.
            if (IsReady)
            {
                if(typeof(T) == typeof(NetworkIdentity))
                    return ((MonoBehaviour)Dynamics).GetComponent<T>();
                else
                    return GetComponentInChildren<T>();
            }
            return null;
        }

        /// <summary>
        /// Gets all components of the given type from the vehicle.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] GetComponentsInVehicle<T>() where T : class
        {
            // Includes inactive children, and returns null rather than an empty array before
            // Initialize.
            if (IsReady)
                return GetComponentsInChildren<T>(true);

            return null;
        }

        /// <summary>
        /// To know if a Transform is a child of the Vehicle.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public bool IsChild(Transform t)
        {
            // Always false, whatever transform is passed.
            return false;
        }

        /// <summary>
        /// Gets and sets the Model3D.
        /// </summary>
        public GameObject Model3D
        {
            get;

            set;
        }

        /// <summary>
        /// Gets the Controller.
        /// </summary>
        public IVehiclePerceptionController PerceptionController
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the BreakDownController.
        /// </summary>
        public IBreakdownController BreakdownController
        {
            get;
            private set;
        }

        public IVehicle Dynamics
        {
            get;
            set;
        }
        public VehicleBase VehicleBase => Dynamics.VehicleBase;
        public T GetInteriorComponent<T>() where T : class => Dynamics.GetInteriorComponent<T>();
        /// <summary>
        /// Does nothing when the vehicle has no IVehicleBrakes.
        /// </summary>
        public void SetBrakeMultiplier(float multiplier) { var brakes = GetInteriorComponent<IVehicleBrakes>(); if (brakes != null) brakes.Effectiveness = multiplier; }

        public bool PhysicsEnabled
        {
            get; set;
        }

        /// <summary>
        /// To start the vehicle.
        /// </summary>
        /// <param name="readyCallback"></param>
        public void Initialize(System.Action readyCallback)
        {
            // Dynamics must be assigned first. Injection runs before the behaviour manager
            // initialises, so children already have SetUserVehicle when InitMyself runs. IsReady
            // is set only after both controllers are assigned, so readyCallback sees them.
            InjectDependencies();
            InitUserVehicleBehaviourManager();
            BreakdownController = Dynamics.GetInteriorComponent<VehicleDynamics.Breakdown.BaseBreakdownController>();
            PerceptionController = Dynamics.GetInteriorComponent<Perception.IVehiclePerceptionController>();

            IsReady = true;
            readyCallback?.Invoke();
        }

        /// <summary>
        /// Initialize BehaviourManagers for non static 3D vehicles instances. It is also used for pools.
        /// </summary>
        void InitUserVehicleBehaviourManager()
        {
            _userVehicleBehaviourManager = GetComponentInChildren<UserVehicleBehaviourManager>();
            // InitMyself must run before InitWithDependencies.
            _userVehicleBehaviourManager.InitMyself();
            _userVehicleBehaviourManager.InitWithDependencies();
        }

        /// <summary>
        /// Requires the rigidbody component to be an AlgoryxVehicleRigidbody; the as-cast yields
        /// null for any other type.
        /// </summary>
        public void SetPosition(Vector3 position, Quaternion rotation)
        {
            (Dynamics.GetInteriorComponent<IVehicleRigidbody>() as AlgoryxVehicleRigidbody).Translate(position, rotation);
        }

        public void DisablePhysics()
        {
            // The flag is cleared before disabling and set only after enabling, so it is true only
            // once the enabler has run.
            PhysicsEnabled = false;
            Dynamics.GetInteriorComponent<IAlgoryxPhysicsEnabler>().EnablePhysics(false);
        }

        public void EnablePhysics()
        {
            Dynamics.GetInteriorComponent<IAlgoryxPhysicsEnabler>().EnablePhysics(true);
            PhysicsEnabled = true;
        }

        void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// To clear the vehicle.
        /// </summary>
        public void Dispose()
        {
            // Only Model3D is destroyed here; physics is switched off first.
            DisablePhysics();

            _userVehicleBehaviourManager?.Dispose();

            Destroy(Model3D);
        }

        private void FixedUpdate()
        {
            // Null-conditional because Unity can call this before Initialize assigns the manager.
            _userVehicleBehaviourManager?.OnFixedUpdate();
        }

        private void Update()
        {
            _userVehicleBehaviourManager?.OnUpdate();
        }

        void InjectDependencies()
        {
            // Calls SetUserVehicle with this vehicle on every IUserVehicleReliant found among the
            // children.
            var myDependencySolver = new DependencySolver(gameObject, DependencySolver.WhereToInject.Childrens);
            myDependencySolver.AddDependency(typeof(TellaDor.Vehicles.IUserVehicleReliant), "SetUserVehicle", this);

            myDependencySolver.Inject();
        }
    }
}
