/*
 * Spawns networked instances for every crane dynamic-object descriptor in the scene, including
 * inactive ones. It names each instance after its descriptor index and copies the pose and scale
 * of the descriptor's graphic onto it, then tracks every spawned object for restart and disposal.
 * InitializeScene checks the network service, gathers the descriptors and starts a coroutine that
 * issues creations in batches. Completions are counted, and the success callback fires once the
 * count reaches the number of descriptors. The pose-taking CreateObject overloads spawn extra
 * objects into the same list by setting the transform directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tellador.DynamicObject;
using Tellador.DynamicObject.Descriptors;
using TellaDor.Cargo;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;
using Tellador.DynamicObject.AGX;

namespace Tellador.DynamicObject.Services
{

    public class DynamicObjectsManager : MonoBehaviour, IDynamicObjectsManager, ISceneObjectsManager
    {

        /// <summary>
        /// Created in InitializeScene only after the network check passes, and every creation
        /// handler adds to it, so spawning needs that step to have happened first.
        /// </summary>
        private List<GameObject> _createdObjects;

        private IGameObjectCreationService _gameObjectCreationService;
        /// <summary>
        /// Null when the injected service is not a SimNetworkManager; InitializeScene then reports
        /// a failure.
        /// </summary>
        private SimNetworkManager _networkService;

        private Action _onSuccessCallback;
        private Action<String> _onFailCallback;
        private List<BaseCraneDynamicObjectDescriptor> _descriptorsInScene;

        private IVehicleService _vehicleService;

     

        /// <summary>
        /// Counts finished scene-load creations. With 3 descriptors, the third completion sees 2 ==
        /// Count - 1 and fires success.
        /// </summary>
        private int _currentObjectIndex;
        private float _initialTime;
        private const int numberOfObjectsByFrame = 20;
        private Vector3 _onDemandObjectPosition;
        private Quaternion _onDemandObjectRotation;
        private BaseDynamicObjectDescriptor _onDemandObjectDescriptor;

        [Inject]
        public void Construct(IGameObjectCreationService gameObjectCreationService, INetworkService networkService,
                              IVehicleService vehicleService)
        {
            _gameObjectCreationService = gameObjectCreationService;
            _networkService = networkService as SimNetworkManager;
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
            // The true argument includes inactive descriptors, so disabled ones still get an
            // instance.
            _descriptorsInScene = FindObjectsOfType<BaseCraneDynamicObjectDescriptor>(true).ToList();

            if (_descriptorsInScene.Count == 0)
            {
                onSuccess?.Invoke();
                return;
            }

            _initialTime = Time.realtimeSinceStartup;
            _currentObjectIndex = 0;
            StartCoroutine(CreateSomeObjects(_currentObjectIndex));

        }

        public IEnumerator CreateSomeObjects(int descriptorIndex)
        {
            int i = 0;
            foreach (var descriptor in _descriptorsInScene)
            {
                // A per-iteration copy of the counter. The lambdas run later, after i has moved
                // on, and each must see its own descriptor's index: descriptor 0 gets index 0 even
                // though i is already 1 when its callback fires.
                int index = i;
                GameObject prefab = NetworkManagerUtils.GetPrefabByName(_networkService,descriptor.PrefabName);

                if (prefab != null)
                {
                    _gameObjectCreationService.NetCreate(prefab, (GameObject created) => HandleOnCreation(created, index));
                }
                else
                {
                    _gameObjectCreationService.GetEntity(descriptor.PrefabName, (GameObject loaded) =>
                    {
                        _gameObjectCreationService.NetCreate(loaded, (GameObject created) => HandleOnCreation(created, index));
                    });
                }

                // Yields one frame every 20 descriptors, so 45 descriptors are issued as 20, 20
                // and 5.
                if (++i % numberOfObjectsByFrame == 0)
                    yield return null;



            }

            yield return null;
        }

        /// <summary>
        /// Pairs the object with the descriptor at the current completion count, through the
        /// single-argument HandleOnCreation.
        /// </summary>
        void OnLoadedFromBundle(GameObject obj)
        {
            _gameObjectCreationService.NetCreate(obj, HandleOnCreation);
        }

        /// <summary>
        /// Creates one descriptor's object after the frame ends. HandleOnCreationLegacy starts this
        /// for the next index after each completion, spawning descriptors one at a time.
        /// </summary>
        public IEnumerator CreateObject(int descriptorIndex)
        {
            yield return new WaitForEndOfFrame();
            var descriptor = _descriptorsInScene[descriptorIndex];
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
            // An empty or null name returns without spawning, so createdCallback never runs.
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
        /// Places the object at the given pose. The descriptor must be non-null, because its
        /// PrefabName is read before anything else.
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
            HandleOnCreation(obj, _currentObjectIndex);
        }

        private void HandleOnCreation(GameObject obj, int index)
        {
            _createdObjects.Add(obj);

            // The index comes from the caller's captured value, not the shared counter, so
            // out-of-order completions still get the right descriptor.
            var descriptor = _descriptorsInScene[index];

            // For example, "Pallet(Clone)" at index 3 becomes "Pallet_3"; the object then takes
            // the graphic's pose.
            if (descriptor != null)
            {

                //para quitar el clone se usa StringUtils.RemoveSuffix(string,"(Clone)");
                obj.name = StringUtils.RemoveSuffix(obj.name,"(Clone)") + "_" + index; // para despues ir a la carga concreta

                obj.transform.position = descriptor.Graphic_PF.transform.position;
                obj.transform.rotation = descriptor.Graphic_PF.transform.rotation;
                // lossyScale is the graphic's world scale. Assigned as localScale, it matches in
                // world space only while the spawned object has no scaled parent.
                obj.transform.localScale = descriptor.Graphic_PF.transform.lossyScale;                
            }

            

            if (_currentObjectIndex < _descriptorsInScene.Count - 1)
            {
                 _currentObjectIndex++;
                 return;
            }

            _onSuccessCallback?.Invoke();
            Debug.Log(GetType().ToString() + " " + string.Format(" Dynamic objects loaded in {0} sec. instance id {1}", Time.realtimeSinceStartup - _initialTime, GetHashCode()));
        }

        /// <summary>
        /// Sets the root transform directly rather than going through physics behaviours. Without a
        /// descriptor, each initializer receives DISTANCE_MODE instead, and the caller's callback
        /// runs last. On-demand spawns leave the completion count alone.
        /// </summary>
        private void HandleOnCreationOnDemand(GameObject obj,Vector3 position,Quaternion rotation,BaseDynamicObjectDescriptor descriptor = null, Action<GameObject> ondemandCallback = null)
        {
            _createdObjects.Add(obj);
            obj.transform.position = position;
            obj.transform.rotation = rotation;

            BaseDynamicObjectDescriptor baseDescriptor = descriptor;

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

            ondemandCallback?.Invoke(obj);
        }

        /// <summary>
        /// Records the object without placing it, then starts CreateObject for the next index,
        /// chaining the one-at-a-time load until the last completion fires success.
        /// </summary>
        void HandleOnCreationLegacy(GameObject obj)
        {
            _createdObjects.Add(obj);

            var descriptor = _descriptorsInScene[_currentObjectIndex];

         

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
        /// Respawns only a PhysicsOperationBehaviour on each object's root and restarts the first
        /// PalletSet among its children. Objects with neither are left as they are.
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
        /// Unity defers destruction until after the current frame's update. The list is emptied so
        /// a later restart skips the destroyed objects.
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
