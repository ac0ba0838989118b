/*
 * Spawns networked instances for every active dynamic-object descriptor in the scene, places and
 * initializes their physics parts from the descriptor, and tracks every spawned object so a
 * restart can respawn them and disposal can destroy them. InitializeScene checks the network
 * service, gathers the descriptors and starts a coroutine that issues creations in batches. Each
 * creation callback configures its object and counts a completion, and the success callback fires
 * once that count reaches the number of descriptors. The CreateObject overloads that take a pose
 * spawn extra objects into the same tracked list, which InitializeScene must create first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Cargo;
using Tellador.DynamicObject;
using Tellador.DynamicObject.AGX;
using Tellador.DynamicObject.Descriptors;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Tellador.DynamicObject.Services
{

    public class AGXDynamicObjectsManager : MonoBehaviour, IDynamicObjectsManager, ISceneObjectsManager
    {

        /// <summary>
        /// Created in InitializeScene only after the network check passes, and every creation
        /// handler adds to it, so spawning needs that step to have happened first.
        /// </summary>
        private List<GameObject> _createdObjects;

        private IGameObjectCreationService _gameObjectCreationService;
        /// <summary>
        /// Stays null when the injected service is not a SimNetworkManager, which InitializeScene
        /// reports as a failure.
        /// </summary>
        private SimNetworkManager _networkService;

        private Action _onSuccessCallback;
        private Action<String> _onFailCallback;
        private List<BaseDynamicObjectDescriptor> _descriptorsInScene;
        private IAlgoryxCollisionsService _algoryxCollisionsService;
        private IVehicleService _vehicleService;
        

        /// <summary>
        /// Counts finished scene-load creations rather than naming a descriptor. With 3
        /// descriptors, the first two completions raise it to 1 and 2, and the third, seeing 2 ==
        /// Count - 1, fires the success callback.
        /// </summary>
        private int _currentObjectIndex;
        private float _initialTime;
        /// <summary>
        /// Descriptors handled per frame before yielding: 45 descriptors are issued as 20, 20 and 5
        /// over three frames.
        /// </summary>
        private const int numberOfObjectsByFrame = 20; 
        private Vector3 _onDemandObjectPosition;
        private Quaternion _onDemandObjectRotation;
        private BaseDynamicObjectDescriptor _onDemandObjectDescriptor;

        [Inject]
        public void Construct(IGameObjectCreationService gameObjectCreationService, INetworkService networkService,
                              IAlgoryxCollisionsService algoryxCollisionsService, IVehicleService vehicleService)
        {
            _gameObjectCreationService = gameObjectCreationService;
            _networkService = networkService as SimNetworkManager;
            _algoryxCollisionsService = algoryxCollisionsService;
            _vehicleService = vehicleService;
        }

        public void InitializeScene(Action onSuccess, Action<string> onFail)
        {
            _onFailCallback = onFail;

            if (_networkService == null)
            {
                _onFailCallback?.Invoke("SimNetworkService is null");
                return;
            }

            _onSuccessCallback = onSuccess;
            _onFailCallback = onFail;
            _createdObjects = new List<GameObject>();
            // FindObjectsOfType without an argument returns only active objects, so inactive
            // descriptors get no instance.
            _descriptorsInScene = FindObjectsOfType<BaseDynamicObjectDescriptor>().ToList();

            // With nothing to spawn, success is reported at once and no coroutine starts.
            if (_descriptorsInScene.Count == 0)
            {
                onSuccess?.Invoke();
                return;
            }

            _initialTime = Time.realtimeSinceStartup;
            _currentObjectIndex = 0;
            StartCoroutine(CreateSomeObjects(_currentObjectIndex));

        }

        /// <summary>
        /// Issues creations for all descriptors without waiting for any to finish. Completions
        /// arrive later through callbacks, possibly out of order, so each callback carries its own
        /// descriptor instead of relying on the shared counter.
        /// </summary>
        public IEnumerator CreateSomeObjects(int descriptorIndex)
        {
            int i = 0;
            foreach (var descriptor in _descriptorsInScene)
            {
                descriptor.IconVisibility(false);
                // A prefab registered with the network manager is spawned directly; otherwise the
                // entity is first loaded by name and then spawned.
                GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService,descriptor.PrefabName);

                if (prefab != null)
                {
                    _gameObjectCreationService.NetCreate(prefab, (GameObject created) => HandleOnCreation(created, descriptor));
                }
                else
                {
                    _gameObjectCreationService.GetEntity(descriptor.PrefabName, (GameObject loaded) =>
                    {
                        _gameObjectCreationService.NetCreate(loaded, (GameObject created) => HandleOnCreation(created, descriptor));
                    });
                }

                if (++i % numberOfObjectsByFrame == 0)
                    yield return null;


             
            }

            yield return null;
        }

        /// <summary>
        /// Pairs the loaded object with the descriptor at the current completion count, through the
        /// single-argument HandleOnCreation.
        /// </summary>
        void OnLoadedFromBundle(GameObject obj)
        {
            _gameObjectCreationService.NetCreate(obj, HandleOnCreation);
        }

        /// <summary>
        /// Creates one descriptor's object after the frame ends. HandleOnCreationLegacy starts this
        /// for the next index after each completion, so together they spawn descriptors strictly
        /// one at a time.
        /// </summary>
        public IEnumerator CreateObject(int descriptorIndex)
        {
            yield return new WaitForEndOfFrame();
            BaseDynamicObjectDescriptor descriptor = _descriptorsInScene[descriptorIndex];
            GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService,descriptor.PrefabName);

            if (prefab != null)
            {
                _gameObjectCreationService.NetCreate(prefab, HandleOnCreation);
                yield break;
            }

            _gameObjectCreationService.GetEntity(descriptor.PrefabName, (GameObject loaded) =>
            {
                _gameObjectCreationService.NetCreate(loaded, HandleOnCreation);
            });
        }

        public void CreateObject(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (String.IsNullOrEmpty(prefabName))
                return;

            GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService, prefabName);

            if (prefab != null)
            {
                _gameObjectCreationService.NetCreate(prefab, (GameObject spawned) =>
                {
                    HandleOnCreationOnDemand(spawned,position, rotation);
                });
                return;
            }

           

                _gameObjectCreationService.GetEntity(prefabName, (GameObject spawned) =>
                {
                    _gameObjectCreationService.NetCreate(spawned, (GameObject created) =>
                    {
                        HandleOnCreationOnDemand(created, position, rotation);
                    });
                });
          
   
        }

        public void CreateObject(string prefabName, Vector3 position, Quaternion rotation, Action<GameObject> createdCallback)
        {
            // An empty or null name returns without spawning, so createdCallback is never invoked
            // for it.
            if (String.IsNullOrEmpty(prefabName))
                return;

            GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService, prefabName);
            if (prefab != null)
            {
                _gameObjectCreationService.NetCreate(prefab, (GameObject spawned) =>
                {
                    HandleOnCreationOnDemand(spawned, position, rotation, null, createdCallback);
                });
                return;
            }

            _gameObjectCreationService.GetEntity(prefabName, (GameObject spawned) =>
            {
                _gameObjectCreationService.NetCreate(spawned, (GameObject created) =>
                {
                    HandleOnCreationOnDemand(created, position, rotation, null, createdCallback);
                });
            });

        }

        /// <summary>
        /// Uses the given pose rather than the descriptor's transform, but still passes the
        /// descriptor to the initializers. The descriptor must not be null, since its PrefabName is
        /// read first.
        /// </summary>
        public void CreateObject(BaseDynamicObjectDescriptor descriptor, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService,descriptor.PrefabName);

            if (prefab != null)
            {
                _gameObjectCreationService.NetCreate(prefab, (GameObject spawned) =>
                {
                    HandleOnCreationOnDemand(spawned, position, rotation, descriptor);
                });
                return;
            }

           

                _gameObjectCreationService.GetEntity(descriptor.PrefabName, (GameObject spawned) =>
                {
                    _gameObjectCreationService.NetCreate(spawned, (GameObject created) =>
                    {
                        HandleOnCreationOnDemand(created, position, rotation, descriptor);
                    });
                });
     
           

        }

        private void HandleOnCreation(GameObject obj)
        {
            HandleOnCreation(obj, _descriptorsInScene[_currentObjectIndex]);
        }

        /// <summary>
        /// Moves every physics part in the hierarchy to the descriptor's pose, gives each the
        /// shared collision service, and hands the descriptor to every initializer. A null
        /// descriptor skips this setup but still counts as a completion.
        /// </summary>
        private void HandleOnCreation(GameObject obj, BaseDynamicObjectDescriptor descriptor)
        {
            _createdObjects.Add(obj);

            if (descriptor != null)
            {
                var physicsbehaviours = obj.GetComponentsInChildren<PhysicsOperationBehaviour>();

                foreach (var cargo in physicsbehaviours)
                {
                    cargo.CollisionsService = _algoryxCollisionsService;
                    cargo.Translate(descriptor.transform.position, descriptor.transform.rotation, true);
                }

                var initializers = obj.GetComponentsInChildren<IDynamicObjectInitializer>();
                foreach (var initializer in initializers)
                {
                    initializer.Initialize(descriptor);
                }

            }

            

            // Only the last completion reaches the success callback and the load-time log; earlier
            // ones just advance the count.
            if (_currentObjectIndex < _descriptorsInScene.Count - 1)
            {
                 _currentObjectIndex++;
                 return;
            }

            _onSuccessCallback?.Invoke();
            Debug.Log(GetType().ToString() + " " + string.Format(" Dynamic objects loaded in {0} sec. instance id {1}", Time.realtimeSinceStartup - _initialTime, GetHashCode()));
        }

        /// <summary>
        /// On-demand spawns never touch the completion count, so they cannot trigger the scene-load
        /// success callback. Without a descriptor, each initializer receives DISTANCE_MODE in its
        /// place.
        /// </summary>
        private void HandleOnCreationOnDemand(GameObject obj,Vector3 position,Quaternion rotation,BaseDynamicObjectDescriptor descriptor = null, Action<GameObject> ondemandCallback = null)
        {
            _createdObjects.Add(obj);

            BaseDynamicObjectDescriptor baseDescriptor = descriptor;

            var physicsbehaviours = obj.GetComponentsInChildren<PhysicsOperationBehaviour>();

            foreach (var physicsbehaviour in physicsbehaviours)
            {
                physicsbehaviour.CollisionsService = _algoryxCollisionsService;
                physicsbehaviour.Translate(position, rotation, true);
            }

            var initializers = obj.GetComponentsInChildren<IDynamicObjectInitializer>();
            foreach (var initializer in initializers)
            {
                if (baseDescriptor == null)
                {
                    initializer.Initialize(CargoMovedNotificationMode.DISTANCE_MODE);
                    continue;
                }
                initializer.Initialize(baseDescriptor);
            }

            // The caller's callback runs last, after placement and initialization.
            ondemandCallback?.Invoke(obj);
        }

        /// <summary>
        /// Does the same setup as HandleOnCreation but reads the descriptor from the shared
        /// counter, then starts CreateObject for the next index, chaining the one-at-a-time load.
        /// </summary>
        void HandleOnCreationLegacy(GameObject obj)
        {
            _createdObjects.Add(obj);

            var descriptor = _descriptorsInScene[_currentObjectIndex];

            if (descriptor != null)
            {
                var physicsbehaviours = obj.GetComponentsInChildren<PhysicsOperationBehaviour>();

                foreach (var cargo in physicsbehaviours)
                {
                    cargo.CollisionsService = _algoryxCollisionsService;
                    cargo.Translate(descriptor.transform.position, descriptor.transform.rotation, true);
                }

                var initializers = obj.GetComponentsInChildren<IDynamicObjectInitializer>();
                foreach (var initializer in initializers)
                {
                    initializer.Initialize(descriptor);
                }

            }



            if (_currentObjectIndex < _descriptorsInScene.Count - 1)
            {
                _currentObjectIndex++;
                StartCoroutine(CreateObject(_currentObjectIndex));
                return;
            }

            _onSuccessCallback?.Invoke();
            Debug.Log(string.Format("Loaded in {0} sec. instance id {1}", Time.realtimeSinceStartup - _initialTime, GetHashCode()));
        }

        /// <summary>
        /// Respawns only a PhysicsOperationBehaviour on each object's root, whereas creation
        /// configured all of them in the hierarchy, and restarts the first PalletSet found among
        /// its children.
        /// </summary>
        public void StartRestartScene()
        {
            foreach (var obj in _createdObjects)
            {
                var body = obj.GetComponent<PhysicsOperationBehaviour>();
                if (body != null)
                {
                    body.Respawn();
                }

                var cargoSet = obj.GetComponentInChildren<PalletSet>();

                if (cargoSet != null)
                {
                    cargoSet.Restart();
                }
            }
        }

        public void EndRestartScene()
        {
            
        }

        /// <summary>
        /// Unity defers the actual destruction until after the current frame's update. The list is
        /// emptied so that a later restart does not touch destroyed objects.
        /// </summary>
        public void DisposeScene()
        {
            foreach (var obj in _createdObjects)
            {
                Destroy(obj);
            }

            _createdObjects?.Clear();
        }
    }

}
