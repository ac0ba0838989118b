/*
 * Base component for a user vehicle, built from a VehicleFactory and driving its behaviours. Setup
 * has two stages. Initialize(Transform, ...) caches the factory settings, places the physics
 * object under this transform and the 3D model under the physics object, points model parts at the
 * physics, and applies skin and cargo. Initialize(Action) then injects this vehicle into child
 * IUserVehicleReliant components, initializes behaviours, caches the breakdown and perception
 * controllers and sets IsReady. After that, Update and FixedUpdate forward frame calls to the
 * behaviours, and Dispose tears them down and destroys the model.
 */
using System;
using System.Collections.Generic;
using Perception;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleFactory;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    public abstract class BaseUserVehicle : MonoBehaviour, IUserVehicle
    {
        /// <summary>
        /// Found among the children in Initialize(Action); it stays null when there is none, and
        /// each use checks for null.
        /// </summary>
        private UserVehicleBehaviourManager _userVehicleBehaviourManager;
        /// <summary>
        /// Behaviours that subclasses register through AddUserVehicleBehaviour; they are
        /// initialized, ticked and disposed after the manager's behaviours.
        /// </summary>
        private readonly List<IUserVehicleBehaviour> _addedBehaviours = new List<IUserVehicleBehaviour>();
        private VehicleFactory.VehicleFactory _vehicleFactory;
        private bool _absEnabled;
        private bool _espEnabled;
        private bool _asrEnabled;

        protected Transform parent;
        protected ParsedSettings parsedSettings;
        protected SerializedSettings serializedSettings;
        /// <summary>
        /// The concrete Vehicle component. SetRootAndCacheComponents assigns it and Dynamics to the
        /// same object, but Initialize(Action) may set only Dynamics.
        /// </summary>
        protected Vehicle dynamics;
        protected VehicleBase vehiclePhysics;
        protected GameObject model3D;

        public int Id { get; set; }

        public bool IsReady { get; private set; }

        public IVehicle Dynamics { get; set; }

        /// <summary>
        /// Throws NullReferenceException while Dynamics is still unset.
        /// </summary>
        public VehiclePhysics.VehicleBase VehicleBase => Dynamics.VehicleBase;

        public GameObject Model3D { get; set; }

        public IVehiclePerceptionController PerceptionController { get; private set; }

        public IBreakdownController BreakdownController { get; private set; }

        public bool PhysicsEnabled { get; set; }

        public Transform Transform => transform;

        /// <summary>
        /// Stores the factory before calling Initialize(), because Instantiate asks it for the
        /// physics object and the model.
        /// </summary>
        public virtual void Initialize(Transform t, VehicleFactory.VehicleFactory myFactory, BaseUserVehicle frontUserVehicle, VehicleFactory.VehicleFactory frontFactory, BaseUserVehicle motorVehicle)
        {
            Id = myFactory.Id;
            parent = t;
            parsedSettings = myFactory.ParsedSettings;
            serializedSettings = myFactory.SerializedSettings;
            SetVehicleFactory(myFactory);
            Initialize();
        }

        /// <summary>
        /// The order matters. Instantiate creates vehiclePhysics and model3D, which
        /// ResolveOtherDescriptors, SetSkin and SetLoad then read, so running the later steps first
        /// would meet null fields.
        /// </summary>
        public void Initialize()
        {
            Instantiate();
            InitUserVehicleBehaviours();
            ApplyParsedSettings();
        }

        /// <summary>
        /// Second setup stage. If Dynamics was never set, it falls back to the Vehicle on this
        /// object.
        /// </summary>
        public virtual void Initialize(Action readyCallback)
        {
            if (Dynamics == null)
            {
                Dynamics = GetComponent<Vehicle>();
            }
            // Runs only when the concrete Vehicle was cached and is not ready yet; it hands over
            // vehiclePhysics, which comes from Instantiate.
            if (dynamics != null && !dynamics.IsReady())
            {
                ResolvePropulsion();
            }

            // The input modules that the injection initializes read the breakdowns (the gear input: the clutch repaired)
            BreakdownController = Dynamics.GetInteriorComponent<BaseBreakdownController>();
            // Injection runs before the behaviours initialize, so children implementing
            // IUserVehicleReliant already hold this vehicle when their init runs.
            InjectDependencies();
            _userVehicleBehaviourManager = GetComponentInChildren<UserVehicleBehaviourManager>();
            // The manager gives each of its behaviours InitMyself before any of them gets
            // InitWithDependencies.
            if (_userVehicleBehaviourManager != null)
            {
                _userVehicleBehaviourManager.InitMyself();
                _userVehicleBehaviourManager.InitWithDependencies();
            }
            // The added behaviours keep the same two-pass order: every InitMyself runs before any
            // InitWithDependencies.
            foreach (IUserVehicleBehaviour behaviour in _addedBehaviours)
            {
                behaviour.InitMyself();
            }
            foreach (IUserVehicleBehaviour behaviour in _addedBehaviours)
            {
                behaviour.InitWithDependencies();
            }

            // Read again after the behaviours' initialization, so the cached controller reflects
            // the vehicle's state at that point.
            BreakdownController = Dynamics.GetInteriorComponent<BaseBreakdownController>();
            PerceptionController = Dynamics.GetInteriorComponent<IVehiclePerceptionController>();

            // Set only here, just before the callback, so the callback can rely on both
            // controllers having been looked up.
            IsReady = true;
            readyCallback?.Invoke();
        }

        /// <summary>
        /// Delegates to Dynamics, so it throws while Dynamics is null.
        /// </summary>
        public T GetInteriorComponent<T>() where T : class => Dynamics.GetInteriorComponent<T>();

        /// <summary>
        /// Searches this object and its children, but skips inactive objects, unlike
        /// GetComponentsInVehicle.
        /// </summary>
        public T GetComponentInVehicle<T>() where T : class
        {
            return GetComponentInChildren<T>();
        }

        public T[] GetComponentsInVehicle<T>() where T : class
        {
            // The true argument includes inactive children.
            return GetComponentsInChildren<T>(true);
        }

        public void AddChild(Transform t)
        {
            // Attaches the transform under the 3D model, not under this root.
            Model3D.transform.AddChildAndResetItsLocalPositionAndRotation(t);
        }

        public bool IsChild(Transform t)
        {
            // Returns false for null. Transform.IsChildOf is also true for this transform itself.
            return ObjectUtil.IsNotNull(t) && t.IsChildOf(transform);
        }

        /// <summary>
        /// Only a concrete Vehicle can be repositioned; for any other IVehicle this does nothing.
        /// </summary>
        public virtual void SetPosition(Vector3 position, Quaternion rotation)
        {
            (Dynamics as Vehicle)?.Reposition(position, rotation);
        }

        /// <summary>
        /// Does nothing when the vehicle has no IVehicleBrakes component.
        /// </summary>
        public void SetBrakeMultiplier(float multiplier)
        {
            var brakes = GetInteriorComponent<IVehicleBrakes>();
            if (brakes != null)
            {
                brakes.Effectiveness = multiplier;
            }
        }

        /// <summary>
        /// Makes the body dynamic before raising the flag; DisablePhysics reverses that order.
        /// Without a rigidbody only the flag changes.
        /// </summary>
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

        /// <summary>
        /// Turns physics off first, then disposes and clears all behaviours. Only Model3D is
        /// destroyed, not this game object, and Unity defers the destroy to the end of the frame.
        /// </summary>
        public virtual void Dispose()
        {
            DisablePhysics();

            _userVehicleBehaviourManager?.Dispose();
            foreach (IUserVehicleBehaviour behaviour in _addedBehaviours)
            {
                behaviour.Dispose();
            }
            _addedBehaviours.Clear();

            Destroy(Model3D);
        }

        protected void SetVehicleFactory(VehicleFactory.VehicleFactory vehicleFactory)
        {
            _vehicleFactory = vehicleFactory;
        }

        /// <summary>
        /// Builds the hierarchy: this transform under parent, physics under this transform, and the
        /// model under the physics object.
        /// </summary>
        protected virtual void Instantiate()
        {
            SetRootAndCacheComponents(parent);
            InstantiatePhysics(transform);
            InstantiateModel(vehiclePhysics.transform);
        }

        /// <summary>
        /// With a null p the object keeps its place in the hierarchy. Both dynamics fields become
        /// null if this object has no Vehicle.
        /// </summary>
        protected virtual void SetRootAndCacheComponents(Transform p)
        {
            if (p != null)
            {
                p.AddChildAndResetItsLocalPositionAndRotation(transform);
            }
            dynamics = GetComponent<Vehicle>();
            Dynamics = dynamics;
        }

        /// <summary>
        /// Requires SetVehicleFactory to have run first.
        /// </summary>
        protected void InstantiatePhysics(Transform p)
        {
            vehiclePhysics = _vehicleFactory.InstantiatePhysics();
            p.AddChildAndResetItsLocalPositionAndRotation(vehiclePhysics.transform);
        }

        protected void InstantiateModel(Transform p)
        {
            model3D = _vehicleFactory.InstantiateModel();
            p.AddChildAndResetItsLocalPositionAndRotation(model3D.transform);
            Model3D = model3D;
        }

        protected void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// The base only links model parts to the physics; overrides can register more behaviours
        /// through AddUserVehicleBehaviour.
        /// </summary>
        protected virtual void InitUserVehicleBehaviours()
        {
            ResolveOtherDescriptors();
        }

        protected virtual void ApplyParsedSettings()
        {
            SetSkin();
            // The cargo load is applied only when the serialized settings report cargo.
            if (serializedSettings.CargoSettings.hasCargo)
            {
                SetLoad();
            }
        }

        protected void ResolvePropulsion()
        {
            // Needs vehiclePhysics from InstantiatePhysics.
            dynamics.SetVehiclePhysics(vehiclePhysics);
        }

        protected void ResolveOtherDescriptors()
        {
            // Includes inactive parts of the model, so parts disabled at this point still receive
            // the physics object.
            foreach (IVehiclePhysicsReliant reliant in model3D.GetComponentsInChildren<IVehiclePhysicsReliant>(true))
            {
                reliant.SetVehiclePhysics(vehiclePhysics);
            }
        }

        protected void SetSkin()
        {
            CreatorTemplates.Instantiate(model3D, Mode.Simulation);
        }

        protected void SetLoad()
        {
            ICargo cargo = dynamics.GetInteriorComponent<ICargo>();
            // Nothing happens when the vehicle has no ICargo. All three position arguments are
            // Middle.
            cargo?.SetLoad(parsedSettings.loadPercentage,
                VehicleDynamics.Cargo.LoadPosition.Middle, VehicleDynamics.Cargo.LoadPosition.Middle, VehicleDynamics.Cargo.LoadPosition.Middle);
        }

        /// <summary>
        /// The flags are stored even when the vehicle has no IAids component.
        /// </summary>
        protected void SetAids(bool abs, bool esp, bool asr)
        {
            _absEnabled = abs;
            _espEnabled = esp;
            _asrEnabled = asr;

            IAids aids = dynamics.GetInteriorComponent<IAids>();
            if (aids != null)
            {
                aids.SetAbsEnabled(_absEnabled);
                aids.SetEspEnabled(_espEnabled);
                aids.SetAsrEnabled(_asrEnabled);
            }
        }

        /// <summary>
        /// Must be called before Initialize(Action) for the behaviour to get its two init calls. A
        /// behaviour added later is still ticked and disposed, but never initialized.
        /// </summary>
        protected void AddUserVehicleBehaviour(IUserVehicleBehaviour behaviour)
        {
            _addedBehaviours.Add(behaviour);
        }

        private void SetKinematic(bool isKinematic)
        {
            // Reads VehicleBase through Dynamics. Without a rigidbody nothing changes.
            Rigidbody body = VehicleBase != null ? VehicleBase.cachedRigidbody : null;
            if (body != null)
            {
                body.isKinematic = isKinematic;
            }
        }

        /// <summary>
        /// The manager's behaviours tick before the added ones, in both FixedUpdate and Update.
        /// Before Initialize(Action) the manager is null and only the added list runs.
        /// </summary>
        private void FixedUpdate()
        {
            _userVehicleBehaviourManager?.OnFixedUpdate();
            foreach (IUserVehicleBehaviour behaviour in _addedBehaviours)
            {
                behaviour.OnFixedUpdate();
            }
        }

        private void Update()
        {
            _userVehicleBehaviourManager?.OnUpdate();
            foreach (IUserVehicleBehaviour behaviour in _addedBehaviours)
            {
                behaviour.OnUpdate();
            }
        }

        private void InjectDependencies()
        {
            // Walks this object and all its children, inactive included, and calls
            // SetUserVehicle(this) on each IUserVehicleReliant.
            var myDependencySolver = new DependencySolver(gameObject, DependencySolver.WhereToInject.Childrens);
            myDependencySolver.AddDependency(typeof(IUserVehicleReliant), "SetUserVehicle", this);

            myDependencySolver.Inject();
        }
    }
}
