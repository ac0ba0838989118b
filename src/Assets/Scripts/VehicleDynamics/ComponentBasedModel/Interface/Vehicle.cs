/*
 * Root of a component-based vehicle. Init gathers the IVehicleComponents among its children,
 * including inactive ones, and brings them up in a fixed order: plain Init, then physics-backed
 * interior parts when a VehicleBase is set, subclass parts, the ignition, injection into the
 * remaining reliant MonoBehaviours, and finally InjectDependencies and InitWithDependencies.
 * Interior parts live in a type-keyed registry. GetInteriorComponent also searches nested
 * containers and child components, and drops Unity objects that have been destroyed. Two sets
 * ensure each object is injected only once. Once the vehicle is ready, Update and FixedUpdate
 * forward to the active components.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;

namespace VehicleDynamics {
    public abstract class Vehicle : MonoBehaviour, IVehicle, IContainer {

        protected VehicleBase vehicleBase;
        protected IVehicleSizeQuery vehicleSize;
        protected IVehicleTransform vehicleTransform;
        protected IVehicleInput vehicleInput;
        protected IVehicleRigidbody vehicleRigidbody;
        protected IWheels wheels;
        protected ICargo cargoManager;

        /// <summary>
        /// An entry may be a Unity object that is destroyed later; lookups detect this and remove
        /// or skip it.
        /// </summary>
        private readonly Dictionary<Type, object> interiorComponents = new Dictionary<Type, object>();
        private readonly List<IVehicleComponent> vehicleComponents = new List<IVehicleComponent>();
        /// <summary>
        /// These parts are asked to re-fetch their internal objects each time SetVehiclePhysics is
        /// called after Init.
        /// </summary>
        private readonly List<IInternalObjectReliant> internalDependencies = new List<IInternalObjectReliant>();
        /// <summary>
        /// Objects that have already received SetVehicle or SetVehiclePhysics, so that the later
        /// injection passes skip them.
        /// </summary>
        private readonly HashSet<object> vehicleInjected = new HashSet<object>();
        private readonly HashSet<object> physicsInjected = new HashSet<object>();

        /// <summary>
        /// Set only at the end of Init and cleared in OnDestroy; until then Update and FixedUpdate
        /// do nothing.
        /// </summary>
        private bool isReady;

        public VehicleBase VehicleBase { get { return vehicleBase; } }

        /// <summary>
        /// These properties fall back to a lookup, which still works when the field was never set,
        /// for example when Init ran without a VehicleBase.
        /// </summary>
        public IVehicleTransform VehicleTransform { get { return vehicleTransform ?? GetInteriorComponent<IVehicleTransform>(); } }

        public IVehicleRigidbody VehicleRigidbody { get { return vehicleRigidbody ?? GetInteriorComponent<IVehicleRigidbody>(); } }

        public IVehicleSizeQuery VehicleSizeQuery { get { return vehicleSize ?? GetInteriorComponent<IVehicleSizeQuery>(); } }

        public IWheels Wheels { get { return wheels ?? GetInteriorComponent<IWheels>(); } }

        public abstract float TheoricalBrakingDistanceInMeters();

        public abstract float MaxSpeedInKilometersPerHour();

        public bool IsReady()
        {
            return isReady;
        }

        #region IVehiclePhysicsReliant implementation
        /// <summary>
        /// The first physics given before Init triggers a full Init that uses it. Afterwards only
        /// the internal dependencies refresh; physicsInjected keeps its entries, so parts that were
        /// already injected are not given this VehicleBase here.
        /// </summary>
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
            if (!isReady)
            {
                Init();
                return;
            }
            foreach (var dependency in internalDependencies)
                dependency.GetInternalObject();
        }
        #endregion

        /// <summary>
        /// Runs once: later calls return at once until OnDestroy clears isReady. The interior parts
        /// and the ignition are registered before the injection passes, so those passes can find
        /// them.
        /// </summary>
        public void Init()
        {
            if (isReady)
                return;

            // The list is rebuilt from the children, inactive ones included, so a part that is
            // disabled at this point is still initialized.
            vehicleComponents.Clear();
            foreach (var component in GetComponentsInChildren<IVehicleComponent>(true))
                vehicleComponents.Add(component);

            InitComponentsWithoutDependencies();
            // Without a VehicleBase the physics-backed parts are skipped, but Init still
            // completes.
            if (vehicleBase != null)
                InitVehiclePhysicsDependencyComponents();
            InitVehicleDependencyComponents();
            InitIgnition();
            InjectRemainingParts();

            foreach (var component in vehicleComponents)
                component.InjectDependencies(this);
            foreach (var component in vehicleComponents)
                component.InitWithDependencies();

            isReady = true;
        }

        protected virtual void InitComponentsWithoutDependencies()
        {
            foreach (var component in vehicleComponents)
                component.Init();
        }

        /// <summary>
        /// Each part is registered under its interface so that later lookups return this instance.
        /// Wheels also goes into internalDependencies, so that a later SetVehiclePhysics refreshes
        /// it.
        /// </summary>
        protected virtual void InitVehiclePhysicsDependencyComponents()
        {
            vehicleTransform = new VehicleTransform();
            InjectVehiclePhysics(vehicleTransform);
            AddInteriorComponent(typeof(IVehicleTransform), vehicleTransform);

            vehicleRigidbody = new VehicleRigidbody();
            InjectVehiclePhysics(vehicleRigidbody);
            AddInteriorComponent(typeof(IVehicleRigidbody), vehicleRigidbody);

            wheels = new Wheels();
            AddInteriorComponent(typeof(IWheels), wheels);
            AddToInternalDependencies(wheels);
            InjectVehiclePhysics(wheels);

            // The cargo is optional: with no ICargo child, AddInteriorComponent clears the entry
            // and no warning is logged.
            cargoManager = GetComponentInChildren<ICargo>(true);
            AddInteriorComponent(typeof(ICargo), cargoManager);
            InjectVehiclePhysics(cargoManager, true);
        }

        protected virtual void InitVehicleDependencyComponents()
        {
        }

        private void InitIgnition()
        {
            // An ignition that a component or child already provides is kept. Otherwise a new one
            // is registered under both ignition interfaces, so either lookup returns the same
            // instance.
            var ignition = GetInteriorComponent<IIgnitionController>();
            if (ignition == null)
            {
                var ownIgnition = new MultiBlockableIgnitionController();
                AddInteriorComponent(typeof(IIgnitionController), ownIgnition);
                AddInteriorComponent(typeof(IIgnitionControllerWithBlocker), ownIgnition);
                ignition = ownIgnition;
            }
            // The ignition status is mirrored into the Input channel's Key value, clamped to
            // -1..1, so a status of 2 writes 1.
            if (vehicleBase != null)
                ignition.OnStatusChanged += status => vehicleBase.data.Set(Channel.Input, InputData.Key, Mathf.Clamp((int)status, -1, 1));
        }

        /// <summary>
        /// Gives the vehicle and the physics to any child script that relies on them and was not
        /// injected by the earlier steps.
        /// </summary>
        private void InjectRemainingParts()
        {
            foreach (var part in GetComponentsInChildren<MonoBehaviour>(true))
            {
                // Destroyed entries are skipped, and so is the root itself.
                if (part == null || part == this)
                    continue;
                if (vehicleBase != null && part is IVehiclePhysicsReliant && !physicsInjected.Contains(part))
                    InjectVehiclePhysics(part);
                if (part is IVehicleReliant && !vehicleInjected.Contains(part))
                    InjectVehicle(part);
            }
        }

        protected void AddInteriorComponent(Type type, object component)
        {
            // A missing component clears the type's entry rather than storing null, so a later
            // lookup falls through to the search.
            if (IsMissing(component))
            {
                interiorComponents.Remove(type);
                return;
            }
            interiorComponents[type] = component;
        }

        protected void AddToInternalDependencies(object dependency)
        {
            if (dependency is IInternalObjectReliant reliant && !internalDependencies.Contains(reliant))
                internalDependencies.Add(reliant);
        }

        protected void InjectVehiclePhysics(object component, bool optional = false)
        {
            if (IsMissing(component))
            {
                if (!optional)
                    Debug.LogWarning(name + ": a component that needs the vehicle physics is missing", this);
                return;
            }
            // HashSet.Add returns false for an object that has been seen before, so each object
            // gets SetVehiclePhysics only once; SetVehicle below works the same way.
            if (component is IVehiclePhysicsReliant reliant && physicsInjected.Add(component))
                reliant.SetVehiclePhysics(vehicleBase);
        }

        protected void InjectVehicle(object component, bool optional = false)
        {
            if (IsMissing(component))
            {
                if (!optional)
                    Debug.LogWarning(name + ": a component that needs the vehicle is missing", this);
                return;
            }
            if (component is IVehicleReliant reliant && vehicleInjected.Add(component))
                reliant.SetVehicle(this);
        }

        private static bool IsMissing(object component)
        {
            // A destroyed Unity object is not reference-null, but its bool conversion is false; ==
            // on a value typed as object compares references only.
            return component == null || (component is UnityEngine.Object unityObject && !unityObject);
        }

        #region Interior components
        /// <summary>
        /// Lookup order is the vehicle itself, the exact type entry, any registered value of that
        /// type, the nested containers, and then any child, inactive ones included. Only a child
        /// match is cached under T. Returns null when nothing matches.
        /// </summary>
        public T GetInteriorComponent<T>() where T : class
        {
            if (this is T self)
                return self;

            // A destroyed exact entry is removed, and the search continues with the other sources.
            if (interiorComponents.TryGetValue(typeof(T), out object registered))
            {
                if (!IsMissing(registered))
                    return registered as T;
                interiorComponents.Remove(typeof(T));
            }

            foreach (var component in interiorComponents.Values)
                if (component is T found && !IsMissing(component))
                    return found;

            foreach (var component in vehicleComponents)
            {
                if (IsMissing(component) || !(component is IContainer container))
                    continue;
                var found = container.GetVehicleComponent<T>();
                if (!IsMissing(found))
                    return found;
            }

            var part = GetComponentInChildren<T>(true);
            if (!IsMissing(part))
            {
                interiorComponents[typeof(T)] = part;
                return part;
            }
            return null;
        }

        public bool HasInteriorComponent<T>() where T : class
        {
            return GetInteriorComponent<T>() != null;
        }

        public bool TryGetInteriorComponent<T>(out T component) where T : class
        {
            component = GetInteriorComponent<T>();
            return component != null;
        }
        #endregion

        #region IContainer implementation
        public T GetVehicleComponent<T>() where T : class
        {
            return GetInteriorComponent<T>();
        }

        /// <summary>
        /// Searches the same sources as GetInteriorComponent except the children, in the order
        /// self, registry, nested containers, with duplicates removed.
        /// </summary>
        public T[] GetVehicleComponents<T>() where T : class
        {
            var found = new List<T>();
            if (this is T self)
                found.Add(self);
            foreach (var component in interiorComponents.Values)
                if (component is T item && !IsMissing(component) && !found.Contains(item))
                    found.Add(item);
            foreach (var component in vehicleComponents)
            {
                if (IsMissing(component) || !(component is IContainer container))
                    continue;
                foreach (var item in container.GetVehicleComponents<T>())
                    if (!IsMissing(item) && !found.Contains(item))
                        found.Add(item);
            }
            return found.ToArray();
        }
        #endregion

        public virtual void SetVehicleBehind(Vehicle v)
        {
        }

        /// <summary>
        /// Moves the physics body's transform when there is one, and otherwise this object's
        /// transform.
        /// </summary>
        public virtual void Reposition(Vector3 position, Quaternion rot)
        {
            Transform body = vehicleBase != null ? vehicleBase.transform : transform;
            body.SetPositionAndRotation(position, rot);
            // Velocities are zeroed so that the vehicle does not carry its old motion into the new
            // pose.
            Rigidbody rb = vehicleBase != null ? vehicleBase.cachedRigidbody : null;
            if (rb != null)
            {
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
            }
            // Uses the lookup rather than cargoManager, so a cargo registered without the physics
            // setup is moved as well.
            GetInteriorComponent<ICargo>()?.Reposition(position, rot);
        }

        /// <summary>
        /// Destroyed components are skipped in both spawn notifications.
        /// </summary>
        public void OnStartSpawn()
        {
            foreach (var component in vehicleComponents)
                if (!IsMissing(component))
                    component.OnStartSpawn();
        }

        public void OnFinishSpawn()
        {
            foreach (var component in vehicleComponents)
                if (!IsMissing(component))
                    component.OnFinishSpawn();
        }

        /// <summary>
        /// Nothing runs before Init has finished.
        /// </summary>
        protected virtual void Update()
        {
            if (!isReady)
                return;
            // The loop walks a copy, so changes to the list during OnUpdate do not break the
            // iteration.
            foreach (var component in vehicleComponents.ToArray())
                if (IsActive(component))
                    component.OnUpdate();
        }

        private void FixedUpdate()
        {
            if (!isReady)
                return;
            foreach (var component in vehicleComponents.ToArray())
                if (IsActive(component))
                    component.OnFixedUpdate();
        }

        /// <summary>
        /// Clearing the list and isReady stops the per-frame calls, and a later Init gathers the
        /// components again.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var component in vehicleComponents)
                if (component != null)
                    component.Shutdown();
            vehicleComponents.Clear();
            isReady = false;
        }

        private static bool IsActive(IVehicleComponent component)
        {
            // A component that is not a Behaviour always counts as active; a Behaviour counts only
            // when it is enabled in an active hierarchy.
            return !IsMissing(component) && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled);
        }
    }
}
