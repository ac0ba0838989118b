/*
 * Routes native AGX collision events to per-body callbacks and filters them by tags. Each callback
 * belongs to a collisionable's rigid body, and the tags come from the other body in the contact.
 * InitializeInScene finds the simulation and indexes each tagged AGXUnity rigid body by its UUID
 * hash. It then adds one CollisionListener whose impact, contact and separation callbacks look up
 * the registered tables. Those tables share that same hash as their key with a map of
 * collisionables. For every event both orderings of the body pair are tried, and a callback fires
 * only when the other body's MultiTag shares a tag with the collisionable's CollisionWith list.
 * HandleOnSimulationReady, run once when the orchestrator finishes loading, lets the listener
 * invoke callbacks, and OnExerciseEndInScene detaches listeners and drops the registries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AGXUnity;
using Algoryx.Wheels.Agx;
using TellaDor;
using UnityEngine.SceneManagement;
using Zenject;
using agx;
using agxCollide;
using agxSDK;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using UnityEngine;
using Debug = UnityEngine.Debug;


namespace TellaDor.Services.Algoryx
{
    public class AlgoryxCollisionsService : IAlgoryxCollisionsService
    {
        public string ServiceName => "AlgoryxCollisionService";
        private IAlgorixEnablerPlugin _algoryxEnablerPlugin;
        private AGXUnity.Simulation _simulation;
        public bool IsServiceReady { get; private set; }
        /// <summary>
        /// Listeners attached to the native simulation, kept so OnExerciseEndInScene can remove
        /// each one again.
        /// </summary>
        private List<CollisionListener> _collisionListeners;
        /// <summary>
        /// Enter (impact) callbacks keyed by the UUID hash of the listening collisionable's native
        /// rigid body.
        /// </summary>
        private Dictionary<uint, CollisionCallbackInfo> _impactDictionary;
        /// <summary>
        /// Stay (ongoing contact) callbacks, keyed the same way as the impact table.
        /// </summary>
        private Dictionary<uint, CollisionCallbackInfo> _contactDictionary;
        /// <summary>
        /// Exit callbacks, keyed the same way; read by CheckSeparationAndInvoke.
        /// </summary>
        private Dictionary<uint, SeparationCallbackInfo> _separationDictionary;
        /// <summary>
        /// Shared by all three callback tables: maps the same hash to the collisionable, which
        /// supplies the GameObject and the CollisionWith tag list at dispatch time.
        /// </summary>
        private Dictionary<uint, VehicleDynamics.AGX.ICollisionable> _registeredListenersFromRigidbodies;
        /// <summary>
        /// Tagged bodies that can be the other side of a contact. It is created in
        /// RegisterSceneryShapes, so RegisterDynamicRigidBody and dispatch need InitializeInScene
        /// to have run first.
        /// </summary>
        private Dictionary<uint, SceneRigidbody> _registeredSceneRigidbodies;

        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;

        public event OrchestratorPluginErrorEvent OnPluginError;


        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private IEnumerable<IAlgoryxCollisionPlugin> _pluginList;
        private IOrchestrator _orchestrator;

        /// <summary>
        /// Minimum relative contact speed for enter and stay callbacks; sensor contacts bypass it
        /// (see ChecksRigidBodyAndInvoke).
        /// </summary>
        [SerializeField]
        private float _collisionMinSpeed = 0.01f;

        public AlgoryxCollisionsService()
        {
            _registeredListenersFromRigidbodies = new Dictionary<uint, VehicleDynamics.AGX.ICollisionable>();
            _impactDictionary = new Dictionary<uint, CollisionCallbackInfo>();
            _contactDictionary = new Dictionary<uint, CollisionCallbackInfo>();
            _separationDictionary = new Dictionary<uint, SeparationCallbackInfo>();
            _collisionListeners = new List<CollisionListener>();
      

        }

        /// <summary>
        /// Zenject injection entry point. The enabler and plugin list are optional and may arrive
        /// null, which GetPlugin handles.
        /// </summary>
        [Inject]
        private void Construct(IOrchestrator orchestrator, [InjectOptional] IAlgorixEnablerPlugin algoryxEnablerPlugin,
                               [InjectOptional] List<IAlgoryxCollisionPlugin> plugins)
        {
            _orchestrator = orchestrator;
            _algoryxEnablerPlugin = algoryxEnablerPlugin;
            _pluginList = plugins;
            
            // Callbacks stay disabled until the orchestrator reports load complete
            // (HandleOnSimulationReady).
            _orchestrator.OnLoadComplete += HandleOnSimulationReady;
        }


        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _simulation = UniqueGameObject<AGXUnity.Simulation>.Instance;
            // Scene bodies are indexed before the listener is attached, so the first dispatched
            // contacts already find the registry.
            RegisterSceneryShapes();

            _agxCollisionListener = new CollisionListener(ImpactCallback, SeparationCallback, ContactCallback);
            _agxCollisionListener.setMask(5);
            // Tracked here as well as in _agxCollisionListener so teardown can remove it from the
            // native simulation.
            _collisionListeners.Add(_agxCollisionListener);
            _simulation.Native.addEventListener(_agxCollisionListener);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
        }


        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
            if (_collisionListeners != null)
            {
                foreach (var listener in _collisionListeners)
                {
                    // Detaches each listener from the native simulation before the list is
                    // released.
                    _simulation.Native.removeEventListener(listener);
                }

                _collisionListeners.Clear();
                _collisionListeners = null;
            }

            _registeredListenersFromRigidbodies?.Clear();
            _registeredSceneRigidbodies?.Clear();
            _registeredListenersFromRigidbodies = null;
            _registeredSceneRigidbodies = null;
        }

        private void RegisterSceneryShapes()
        {
            // Collects the AGXUnity bodies currently in the scene; bodies added later must go
            // through RegisterDynamicRigidBody.
            var sceneRigidbodies = UnityEngine.Object.FindObjectsOfType<AGXUnity.RigidBody>();
            _registeredSceneRigidbodies = new Dictionary<uint, SceneRigidbody>();
            if (sceneRigidbodies.Length != 0)
            {
                for (var i = 0; i < sceneRigidbodies.Length; i++)
                {
                    // GetInitialized is called first so that Native exists before its UUID is
                    // read.
                    var rigidBody = sceneRigidbodies[i].GetInitialized<AGXUnity.RigidBody>();
                    var hashKey = rigidBody.Native.getUuid().hash();
                    var tags = rigidBody.GetComponent<MultiTag>();
                    // Bodies without a MultiTag are not registered, so contacts with them never
                    // reach any callback.
                    if (tags != null)
                    {
                        // Indexer assignment: a later body with the same hash replaces the earlier
                        // entry.
                        _registeredSceneRigidbodies[hashKey] = new SceneRigidbody(rigidBody, tags);
                        UnityEngine.Debug.Log($"Registered go [{tags.gameObject.name}]");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a body created after scene start to the tagged registry; returns false for a null
        /// body or null tags, otherwise the result of AddWithCheck.
        /// </summary>
        public bool RegisterDynamicRigidBody(AGXUnity.RigidBody rigidBody, MultiTag tags)
        {
            if (rigidBody == null || tags == null)
            {
                return false;
            }

            var initializedRigidBody = rigidBody.GetInitialized<AGXUnity.RigidBody>();
            var hashKey = initializedRigidBody.Native.getUuid().hash();
            return _registeredSceneRigidbodies.AddWithCheck(hashKey, new SceneRigidbody(initializedRigidBody, tags));
        }

        public void DesregisterDynamicRigidBody(AGXUnity.RigidBody rigidBody)
        {
            if (rigidBody == null)
            {
                return;
            }

            var hashKey = rigidBody.Native.getUuid().hash();
            _registeredSceneRigidbodies?.RemoveWithCheck(hashKey);
        }

        /// <summary>
        /// Asks each injected plugin in order and returns the first non-null match for T, or null
        /// when no plugins were injected or none matches.
        /// </summary>
        public T GetPlugin<T>() where T : class
        {
            if (_pluginList == null)
            {
                return null;
            }

            foreach (var plugin in _pluginList)
            {
                var actualPlugin = plugin.GetPlugin<T>();

                if (actualPlugin != null)
                {
                    return actualPlugin;
                }
            }

            return null;
        }

        public void AddEnterListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], ContactEventListener.KeepContactPolicy> callback)
        {
            RegisterToDictionary(collisionable, callback, _impactDictionary);
        }

        public void RemoveEnterListener(VehicleDynamics.AGX.ICollisionable collisionable)
        {
            UnRegisterFromDictionary(collisionable, _impactDictionary);
        }

        public void AddStayListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], ContactEventListener.KeepContactPolicy> callback)
        {
            RegisterToDictionary(collisionable, callback, _contactDictionary);
        }

        public void RemoveStayListener(VehicleDynamics.AGX.ICollisionable collisionable)
        {
            UnRegisterFromDictionary(collisionable, _contactDictionary);
        }

        /// <summary>
        /// Unlike the enter and stay variants, this writes both tables directly and logs nothing
        /// when the hash already exists.
        /// </summary>
        public void AddExitListener(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback)
        {
            var rigidbodyAGX = collisionable.Rigidbody.Native;
            var callbackInfo = new SeparationCallbackInfo(rigidbodyAGX, callback);
            var hashKey = rigidbodyAGX.getUuid().hash();
            _separationDictionary[hashKey] = callbackInfo;
            _registeredListenersFromRigidbodies[hashKey] = collisionable;
        }

        /// <summary>
        /// Removes only the exit callback; the collisionable entry in the shared map stays.
        /// </summary>
        public void RemoveExitListener(VehicleDynamics.AGX.ICollisionable collisionable)
        {
            var rigidbodyAGX = collisionable.Rigidbody.Native;
            if (rigidbodyAGX != null)
            {
                _separationDictionary?.RemoveWithCheck(rigidbodyAGX.getUuid().hash());
            }
        }

        private ContactEventListener.KeepContactPolicy ImpactCallback(double t, GeometryContact contactInfo)
        {
            return CallCollisionCallback(t, contactInfo, _impactDictionary);
        }

        private ContactEventListener.KeepContactPolicy ContactCallback(double t, GeometryContact contactInfo)
        {
            return CallCollisionCallback(t, contactInfo, _contactDictionary);
        }

        /// <summary>
        /// Always returns true. It bails out early when either geometry or its rigid body is
        /// missing; otherwise it tries the first body as the listener and, if that attempt did not
        /// return true, the second.
        /// </summary>
        private bool SeparationCallback(double t, GeometryPair contactInfo)
        {
            if (contactInfo.first == null)
            {
                return true;
            }

            if (contactInfo.first.getRigidBody() == null)
            {
                return true;
            }

            if (contactInfo.second == null)
            {
                return true;
            }

            if (contactInfo.second.getRigidBody() == null)
            {
                return true;
            }

            var firstRbHashKey = contactInfo.first.getRigidBody().getUuid().hash();
            var secondRbHashKey = contactInfo.second.getRigidBody().getUuid().hash();
            if (CheckSeparationAndInvoke(t, contactInfo, firstRbHashKey, secondRbHashKey))
            {
                return true;
            }

            // Reverse ordering. For example, if the second body carries the exit listener and the
            // first is the tagged scene body, only this call can match.
            CheckSeparationAndInvoke(t, contactInfo, secondRbHashKey, firstRbHashKey);

            return true;
        }

        /// <summary>
        /// Here id is the listening body and sceneRbId the other body. It returns the exit
        /// callback's result on a tag match, and false when id has no exit callback, the other body
        /// is untagged, or no tags overlap.
        /// </summary>
        private bool CheckSeparationAndInvoke(double t, GeometryPair contactInfo, uint id, uint sceneRbId)
        {
            if (_separationDictionary.ContainsKey(id))
            {
                var collisionable = _registeredListenersFromRigidbodies[id];
                var rigidbodyCollisionableGameObject = collisionable.GameObject;
                GameObject sceneGameObject = null;

                if (_registeredSceneRigidbodies.ContainsKey(sceneRbId))
                {
                    var sceneRigidbody = _registeredSceneRigidbodies[sceneRbId];
                    sceneGameObject = sceneRigidbody.RigidBody.gameObject;
                    if (sceneRigidbody.Tags.ContainsAnyTagInList(collisionable.CollisionWith))
                    {
                        return _separationDictionary[id].CallBack.Invoke(t, rigidbodyCollisionableGameObject,
                                                                         sceneGameObject, contactInfo);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Treats rigidBody(0) as the listener first, then rigidBody(1). If neither ordering
        /// matches, it keeps the contact.
        /// </summary>
        private ContactEventListener.KeepContactPolicy CallCollisionCallback(double t, GeometryContact contactInfo, Dictionary<uint, CollisionCallbackInfo> callbacksDictionary)
        {
            var componentRigidbody = contactInfo.rigidBody(0);
            var sceneRigidbody = contactInfo.rigidBody(1);
            if (ChecksRigidBodyAndInvoke(t, contactInfo, componentRigidbody, sceneRigidbody, callbacksDictionary, out var keepContactPolicy))
            {
                return keepContactPolicy;
            }

            if (ChecksRigidBodyAndInvoke(t, contactInfo, sceneRigidbody, componentRigidbody, callbacksDictionary, out keepContactPolicy))
            {
                return keepContactPolicy;
            }

            return ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
        }

        /// <summary>
        /// Returns true as soon as a match exists (listener registered, other body tagged, tags
        /// overlapping), even when the callback is then skipped for an excluded shape or low speed.
        /// In that case the policy stays KEEP_CONTACT and the caller does not try the reverse
        /// ordering.
        /// </summary>
        private bool ChecksRigidBodyAndInvoke(double t, GeometryContact contactInfo, agx.RigidBody componentRigidbody,
                                              agx.RigidBody sceneRigidbody, Dictionary<uint, CollisionCallbackInfo> callbacksDictionary,
                                              out ContactEventListener.KeepContactPolicy keepContactPolicy)
        {
            VehicleDynamics.AGX.CargoCollisionListenerAGX cargoColl = null;
            bool isCargoType;

            keepContactPolicy = ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
            if (callbacksDictionary.ContainsKey(componentRigidbody.getUuid().hash()))
            {
                // The same hash is guaranteed to be in the shared map only if it was registered
                // through RegisterToDictionary or AddExitListener.
                var collisionable = _registeredListenersFromRigidbodies[componentRigidbody.getUuid().hash()];
                
                isCargoType = collisionable is VehicleDynamics.AGX.CargoCollisionListenerAGX;
                if (isCargoType)
                {
                    cargoColl = (VehicleDynamics.AGX.CargoCollisionListenerAGX)collisionable;
                }
                
                var rigidbodyCollisionableGameObject = collisionable.GameObject;
                var hashKeySceneRb = sceneRigidbody.getUuid().hash();
                if (_registeredSceneRigidbodies.ContainsKey(hashKeySceneRb))
                {
                    var sceneRb = _registeredSceneRigidbodies[hashKeySceneRb];
                    var sceneGameObject = sceneRb.RigidBody.gameObject;
                    // Only the scene body's tags that also appear in CollisionWith are passed on
                    // to the callback.
                    var filteredTags = sceneRb.Tags.GetAnyTagInLists(collisionable.CollisionWith).ToArray();
                    if (filteredTags != null && filteredTags.Length != 0)
                    {
                        // Relative velocity at the contact. For example, 0.005 against the default
                        // 0.01 skips the callback unless a sensor is involved.
                        var magnitude = contactInfo.calculateRelativeVelocity().length();
                        bool isGeometry0Sensor = contactInfo.geometry(0).isSensor();
                        bool isGeometrie1Sensor = contactInfo.geometry(1).isSensor();
                        
                        // Check for excluded shapes
                        if (isCargoType)
                        {
                            for (int i = 0; i < cargoColl.ExcludedShapes.Count; i++)
                            {
                                var excludedGeom = cargoColl.ExcludedShapes[i]
                                                            .GetComponent<AGXUnity.Collide.Shape>()
                                                            .NativeGeometry;
                                // A contact touching any excluded cargo shape is reported as
                                // matched without invoking the callback, so the contact is kept
                                // and the reverse ordering is not tried.
                                if (contactInfo.getGeometryPair().contains(excludedGeom))
                                {
                                    return true;
                                }
                            }
                        }

                        // Non-short-circuit ORs: all three values are already computed, so the
                        // result is the same as with ||.
                        if (magnitude > _collisionMinSpeed | isGeometry0Sensor | isGeometrie1Sensor)
                        {
                            keepContactPolicy = callbacksDictionary[componentRigidbody.getUuid().hash()].Callback.Invoke(t,
                                rigidbodyCollisionableGameObject, sceneGameObject, contactInfo, filteredTags);
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Overwrites any previous callback in the given table, then records the collisionable in
        /// the shared map. The duplicate check reads the shared map, so it also logs when the same
        /// collisionable is added to a second table.
        /// </summary>
        private void RegisterToDictionary(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], ContactEventListener.KeepContactPolicy> callback,
                                          IDictionary<uint, CollisionCallbackInfo> callbackInfos)
        {
            var rigidbodyAGX = collisionable.Rigidbody.Native;
            var callbackInfo = new CollisionCallbackInfo(collisionable, callback);
            var hashKey = rigidbodyAGX.getUuid().hash();
            callbackInfos[hashKey] = callbackInfo;
            if (_registeredListenersFromRigidbodies.ContainsKey(hashKey))
            {
                Debug.LogError(GetType() + " uid already exists!!! (" + hashKey + ") This should NOT happen... EVER...");
                Debug.LogError(GetType() + " rb: " + rigidbodyAGX.getName());
                Debug.LogError(GetType() + " prev rb: " + _registeredListenersFromRigidbodies[hashKey].Rigidbody.Native.getName());
            }

            _registeredListenersFromRigidbodies[hashKey] = collisionable;
        }

        /// <summary>
        /// Removes the entry only from the given table, and does nothing when the collisionable's
        /// body or the table is null.
        /// </summary>
        private static void UnRegisterFromDictionary(VehicleDynamics.AGX.ICollisionable collisionable, IDictionary<uint, CollisionCallbackInfo> collisionablesDict)
        {
            if (collisionable.Rigidbody != null)
            {
                var rigidbody = collisionable.Rigidbody.Native;
                if (rigidbody != null && collisionablesDict != null)
                {
                    collisionablesDict.RemoveWithCheck(rigidbody.getUuid().hash());
                }
            }
        }

        private void HandleOnSimulationReady()
        {
            // Unsubscribes itself so this runs only once per service.
            _orchestrator.OnLoadComplete -= HandleOnSimulationReady;
            _canStartToListen = true;
            // Enabling only reaches a listener that InitializeInScene has already created.
            if (_agxCollisionListener != null)
            {
                _agxCollisionListener.CanInvokeCallback = true;

            }
        }

        private bool _canStartToListen;
        private CollisionListener _agxCollisionListener;


        /// <summary>
        /// Stored per listening body in the impact or contact table.
        /// </summary>
        private struct CollisionCallbackInfo
        {
            public VehicleDynamics.AGX.ICollisionable Collisionable;
            public Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], ContactEventListener.KeepContactPolicy> Callback;

            public CollisionCallbackInfo(VehicleDynamics.AGX.ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], ContactEventListener.KeepContactPolicy> callback)
            {
                Collisionable = collisionable;
                Callback = callback;
            }
        }

        /// <summary>
        /// Stored per listening body in the separation table.
        /// </summary>
        private struct SeparationCallbackInfo
        {
            public agx.RigidBody RigidBodyAGXUnity;
            public Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> CallBack;

            public SeparationCallbackInfo(agx.RigidBody rb, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback)
            {
                RigidBodyAGXUnity = rb;
                CallBack = callback;
            }
        }

        /// <summary>
        /// Pairs a scene body with its tags, so dispatch can resolve the other GameObject and test
        /// tag overlap.
        /// </summary>
        private struct SceneRigidbody
        {
            public AGXUnity.RigidBody RigidBody;
            public MultiTag Tags;

            public SceneRigidbody(AGXUnity.RigidBody rigidBody, MultiTag tags)
            {
                RigidBody = rigidBody;
                Tags = tags;
            }
        }
    }
}
