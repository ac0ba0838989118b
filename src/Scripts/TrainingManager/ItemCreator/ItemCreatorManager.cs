/*
 * Places training-exercise items in the scene and rebuilds them from saved exercise data.
 * CreateItem instantiates an object for a given item type, registers a record with the matching
 * manager on the global service to get an index, names the object from that index and initializes
 * its ItemController. Asset-like types share one path through CreateAsset, which adds an options
 * panel, click handling, descriptor instances and special components before handing the object to
 * its manager. Restore replays the exercise's saved lists and reuses stored ids instead of
 * requesting new indices. Start must run before any asset-like creation, because it builds the
 * type-to-manager lookup that CreateAsset reads.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.Registry;
using TrainingManager;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.Services.TrainingManager
{
    public class ItemCreatorManager : MonoBehaviour
    {
        [SerializeField]
        private SpawnPointController spawnPointPrefab;

        [SerializeField]
        private TriggerController triggerPrefab;

        [SerializeField]
        private GameObject palletPrefab;

        [SerializeField]
        private AssetController assetsPanelPrefab;

        [SerializeField]
        private IndicationController indicationsPanelPrefab;

        [SerializeField]
        private LogSimAssetController logSimAssetsPanelPrefab;

        [SerializeField]
        private DitchAssetController ditchPanelPrefab;

        [SerializeField]
        private GameObject ditchPrefab;
        
        [SerializeField]
        private PipeAssetController pipePanelPrefab;
        
        [SerializeField]
        private GameObject pipePrefab;
        
        [SerializeField]
        private MoundAssetController moundPanelPrefab;
        
        [SerializeField]
        private GameObject moundPrefab;

        /// <summary>
        /// Local offset given to every options panel after it is parented to its item, so it is
        /// measured in the item's local space.
        /// </summary>
        [SerializeField] public Vector3 OptionsPanelOffset = Vector3.zero;

        [Inject] private IGameObjectCreationService gameObjectCreationService;
        [Inject] private ITrainingManagerEditorGlobalService tmGlobalService;
        /// <summary>
        /// Filled in Start. Asset, Indication, Ditch, Pipe and Mound all map to the same assets
        /// manager, and LogSimAsset maps to the log-sim manager. SpawnPoint, Trigger and Pallet
        /// have no entry and are registered directly in CreateItem.
        /// </summary>
        private Dictionary<TMItemType, IAssetManagerContainer> assetManager;
        /// <summary>
        /// Used by AddOptionsPanel so that each instantiated panel receives its injections.
        /// </summary>
        [Inject] private DiContainer container;

        private void Start()
        {
            // The casts run once here, so CreateAsset can pick a manager by type with a single
            // lookup.
            assetManager = new Dictionary<TMItemType, IAssetManagerContainer>
            {
                { TMItemType.Asset, (IAssetManagerContainer)tmGlobalService.TMAssetsManager },
                { TMItemType.Indication, (IAssetManagerContainer)tmGlobalService.TMAssetsManager },
                { TMItemType.Ditch, (IAssetManagerContainer)tmGlobalService.TMAssetsManager },
                { TMItemType.Pipe, (IAssetManagerContainer)tmGlobalService.TMAssetsManager },
                { TMItemType.Mound, (IAssetManagerContainer)tmGlobalService.TMAssetsManager },
                { TMItemType.LogSimAsset, (IAssetManagerContainer)tmGlobalService.TMLogSimAssetsManager },
            };
        }

        /// <summary>
        /// Returns the new scene object, already registered and named. ground is both the world
        /// position of the object and the position stored in the record, while q only rotates the
        /// scene object. type must be one of the cases below, because any other value, such as
        /// None, leaves newObject null when it is named after the switch.
        /// </summary>
        public GameObject CreateItem(GameObject prefab, TMItemType type, Vector3 ground, Quaternion q)
        {
            GameObject newObject = null;
            var index = 0;

            // Spawn points, triggers, ditches, pipes and mounds are cloned straight from the given
            // prefab. Assets, log-sim assets, indications and pallets are loaded again by name
            // through InstantiateTMObject(string).
            switch (type)
            {
                case TMItemType.SpawnPoint:
                    newObject = InstantiateTMObject(prefab, ground, q);
                    // The record gets zero Euler angles and unit scale rather than q. The returned
                    // index becomes the name suffix.
                    index = tmGlobalService.TMSpawnPointsManager.AddOrModify(prefab.name, ground,Quaternion.identity.eulerAngles, Vector3.one,true);
                    tmGlobalService.TMSpawnPointsManager.AddObject(newObject);
                    break;

                case TMItemType.Trigger:
                    newObject = InstantiateTMObject(prefab, ground, q);
                    // Triggers are recorded with a fixed scale of 15 on each axis.
                    index = tmGlobalService.TMTriggersManager.AddOrModify(prefab.name, ground,Quaternion.identity.eulerAngles, new Vector3(15,15,15), true);
                    tmGlobalService.TMTriggersManager.AddObject(newObject);
                    break;

                case TMItemType.Asset:
                    newObject = InstantiateTMObject(prefab.name, ground, q);
                    index = CreateAsset(TMItemType.Asset, prefab, assetsPanelPrefab.gameObject, newObject, ground);
                    break;
                    
                case TMItemType.LogSimAsset:
                    newObject = InstantiateTMObject(prefab.name, ground, q);
                    index = CreateAsset(TMItemType.LogSimAsset, prefab, logSimAssetsPanelPrefab.gameObject, newObject, ground);
                    break;

                case TMItemType.Indication:
                    newObject = InstantiateTMObject(prefab.name, ground, q);
                    index = CreateIndicationAsset(prefab,indicationsPanelPrefab.gameObject, newObject, ground);
                    break;

                case TMItemType.Pallet:
                    newObject = InstantiateTMObject(prefab.name, ground, q);
                    // Pallets are recorded with zero Euler angles and are registered like spawn
                    // points, without an options panel.
                    index = tmGlobalService.TMPalletsManager.AddOrModify(prefab.name, ground, Quaternion.identity.eulerAngles, true, 0);
                    tmGlobalService.TMPalletsManager.AddObject(newObject);
                    break;

                case TMItemType.Ditch:
                    newObject = InstantiateTMObject(prefab, ground, q);
                    index = CreateDitchAsset(prefab, ditchPanelPrefab.gameObject, newObject, ground);
                    break;

                case TMItemType.Pipe:
                    newObject = InstantiateTMObject(prefab, ground, q);
                    index = CreateAsset(TMItemType.Pipe, prefab, pipePanelPrefab.gameObject, newObject, ground);
                    break;
                    
                case TMItemType.Mound:
                    newObject = InstantiateTMObject(prefab, ground, q);
                    index = CreateAsset(TMItemType.Mound, prefab, moundPanelPrefab.gameObject, newObject, ground);
                    break;
            }
            
            // For example, a prefab named Crate with index 3 gives Crate_3. For asset-like items
            // this matches the suffix AddOptionsPanel gave the panel.
            newObject.name = prefab.name + "_" + index;
            // An ItemController must exist somewhere under the new object, or this call throws.
            newObject.GetComponentInChildren<ItemController>().InitItem();

            return newObject;
        }

        /// <summary>
        /// Shared registration for asset-like types. The stored rotation and scale come from the
        /// prefab's own local transform, not from the placed object, and the GUID is null when the
        /// prefab carries no RegistrableIdentity. AddOrModify must come first because the options
        /// panel is named with the index it returns. The object is handed to the manager only after
        /// all its components are attached.
        /// </summary>
        private int CreateAsset(TMItemType itemType, GameObject prefabBase, GameObject panelPrefab, GameObject newObject, Vector3 ground)
        {
            RegistrableIdentity prefabIdentity = prefabBase.GetComponentInChildren<RegistrableIdentity>();
            Vector3 prefabEulerAnglesRotation = prefabBase.transform.localRotation.eulerAngles;
            Vector3 prefabScale = prefabBase.transform.localScale;
            int index = assetManager[itemType].AddOrModify(prefabBase.name, prefabIdentity?.GUID, ground, prefabEulerAnglesRotation, prefabScale);
            AddOptionsPanel(panelPrefab, index, newObject.transform);
            newObject.AddComponent<ShowOptionsPanelOnClick>();
            InstantiateDescriptors(newObject);
            // Optional step, skipped when no TMSpecialComponents is found.
            newObject.GetComponentInChildren<TMSpecialComponents>()?.AddComponents();
            assetManager[itemType].AddObject(newObject);
            return index;
        }

        private int CreateIndicationAsset(GameObject prefabBase, GameObject panelPrefab, GameObject newObject, Vector3 ground)
        {
            // Indications take the generic path first, then have the AGX physics attribute
            // switched off on the item just stored under index.
            int index = CreateAsset(TMItemType.Indication, prefabBase, panelPrefab, newObject, ground);
            var assetManager = this.assetManager[TMItemType.Indication] as TrainingManagerEditorAssetsManager;
            assetManager.SetAgxPhysicsAttribute(assetManager.GetItem(index), false);
            return index;
        }

        private int CreateDitchAsset(GameObject prefabBase, GameObject panelPrefab, GameObject newObject, Vector3 ground)
        {
            // Same as indications: generic creation, then AGX physics is turned off for the stored
            // ditch item.
            int index = CreateAsset(TMItemType.Ditch, prefabBase, panelPrefab, newObject, ground);
            var assetManager = this.assetManager[TMItemType.Ditch] as TrainingManagerEditorAssetsManager;
            assetManager.SetAgxPhysicsAttribute(assetManager.GetItem(index), false);
            return index;
        }
        /// <summary>
        /// Several BaseDescriptor components can sit on one GameObject, so addedObjects ensures
        /// each GameObject is passed to CreatorTemplates.Instantiate only once. For example, a
        /// child holding two descriptors and another child holding one yield two calls, not three.
        /// </summary>
        private void InstantiateDescriptors(GameObject go)
        {
            List<GameObject> addedObjects = new List<GameObject>();
            foreach(BaseDescriptor descriptor in go.GetComponentsInChildren<BaseDescriptor>())
            {
                if (!addedObjects.Contains(descriptor.gameObject))
                {
                   CreatorTemplates.Instantiate(descriptor.gameObject, SimulatorModes.Mode.Simulation);
                   addedObjects.Add(descriptor.gameObject);
                }
            }
        }

        /// <summary>
        /// The panel is created through the DI container. Its local position is then overwritten
        /// with OptionsPanelOffset, so its placement is relative to the item wherever SetParent
        /// left it. Its name is the template name, an underscore and id.
        /// </summary>
        private void AddOptionsPanel(GameObject panelTemplate, int id, Transform parent)
        {
            var go = container.InstantiatePrefab(panelTemplate);
            go.transform.SetParent(parent);
            go.transform.localPosition = OptionsPanelOffset;
            go.name = panelTemplate.name + "_" + id;
        }

        /// <summary>
        /// Clones the prefab directly through the creation service, then places it at pos with
        /// rotation q.
        /// </summary>
        private GameObject InstantiateTMObject(GameObject prefab, Vector3 pos, Quaternion q)
        {
            var newObject = gameObjectCreationService.Create(prefab);
            newObject.transform.SetPositionAndRotation(pos, q);
            return newObject;
        }

        /// <summary>
        /// Loads a prefab by name and clones it. newObject is assigned inside the callback, so this
        /// relies on GetEntity invoking the callback before it returns, because the next line reads
        /// newObject immediately.
        /// </summary>
        private GameObject InstantiateTMObject(string prefabName, Vector3 pos, Quaternion q)
        {
            GameObject newObject = null;
            gameObjectCreationService.GetEntity(prefabName, loadedPrefab => OnPrefabLoadedFromBundle(loadedPrefab, out newObject));
            newObject.transform.SetPositionAndRotation(pos, q);
            return newObject;
        }

        /// <summary>
        /// Callback target for the by-name overload. It clones the loaded prefab and hands the
        /// clone back through go.
        /// </summary>
        public void OnPrefabLoadedFromBundle(GameObject loadedPrefab, out GameObject go)
        {
            go = gameObjectCreationService.Create(loadedPrefab);
        }

        /// <summary>
        /// Rebuilds the scene from the current exercise. The records already exist, so no
        /// AddOrModify calls are made. Objects are named from their stored ids and are only added
        /// to their managers.
        /// </summary>
        public void Restore()
        {
            RestoreSpawnPoints();
            RestoreTriggers();
            RestoreAssets();
            RestorePallets();
            RestoreLogSimAssets();
        }

        /// <summary>
        /// For each saved spawn point, clones the template at the saved position and angle, then
        /// lets its SpawnPointController restore the rest of its state. When the controller is
        /// missing, an error is logged and the object stays in the scene without being registered.
        /// </summary>
        private void RestoreSpawnPoints()
        {
            List<TMSpawnPoint> s = tmGlobalService.Exercise.TrainingManagerExercise.SpawnPoints;
            GameObject spawnPointTemplate = spawnPointPrefab.gameObject;

            for (int i = 0; i < s.Count; ++i)
            {
                GameObject newSp = InstantiateTMObject(spawnPointTemplate, s[i].Position, Quaternion.Euler(s[i].Angle));
                newSp.name = spawnPointTemplate.name + "_" + s[i].Id;
                SpawnPointController ic = newSp.GetComponent<SpawnPointController>();

                if (ObjectUtil.IsNotNull(ic))
                {
                    ic.Restore(s[i]);
                    tmGlobalService.TMSpawnPointsManager.AddObject(newSp);
                }
                else
                {
                    Debug.LogError("Could not find ItemController for " + s[i].Name);
                }
            }
        }

        /// <summary>
        /// Same pattern as RestoreSpawnPoints, using TriggerController and the triggers manager.
        /// </summary>
        private void RestoreTriggers()
        {
            List<TMTrigger> triggers = tmGlobalService.Exercise.TrainingManagerExercise.Triggers;
            GameObject triggerTemplate = triggerPrefab.gameObject;

            for (int i = 0; i < triggers.Count; ++i)
            {
                GameObject newTrigger = InstantiateTMObject(triggerTemplate, triggers[i].Position, Quaternion.Euler(triggers[i].Angle));
                newTrigger.name = triggerTemplate.name + "_" + triggers[i].Id;
                TriggerController ic = newTrigger.GetComponent<TriggerController>();

                if (ObjectUtil.IsNotNull(ic))
                {
                    ic.Restore(triggers[i]);
                    tmGlobalService.TMTriggersManager.AddObject(newTrigger);
                }
                else
                {
                    Debug.LogError("Could not find ItemController for " + triggers[i].Name);
                }
            }
        }

        /// <summary>
        /// Same pattern using TMPalletController. Here the local named triggers holds the pallet
        /// list.
        /// </summary>
        private void RestorePallets()
        {
            List<TMPallet> triggers = tmGlobalService.Exercise.TrainingManagerExercise.Pallets;
            GameObject palletTemplate = palletPrefab.gameObject;

            foreach (var pallet in triggers)
            {
                var newPallet = InstantiateTMObject(palletTemplate, pallet.Position, Quaternion.Euler(pallet.Angle));
                newPallet.name = palletTemplate.name + "_" + pallet.Id;
                TMPalletController ic = newPallet.GetComponent<TMPalletController>();
                if (ic != null)
                {
                    ic.Restore(pallet);
                    tmGlobalService.TMPalletsManager.AddObject(newPallet);
                }
                else
                {
                    Debug.LogError("Could not find ItemController for " + pallet.Name);
                }
            }
        }

        /// <summary>
        /// Assets are loaded again by their stored prefab name and take the saved Size as their
        /// scale. The options panel is chosen by GetAssetPanel and attached before the controller
        /// check, so it is present even when the error branch runs. Every asset subtype, including
        /// indications, ditches, pipes and mounds, is registered with TMAssetsManager, the same
        /// manager Start maps them to.
        /// </summary>
        private void RestoreAssets()
        {
            List<TMAsset> assets = tmGlobalService.Exercise.TrainingManagerExercise.Assets;

            for (int i = 0; i < assets.Count; ++i)
            {
                GameObject newAsset = InstantiateTMObject(assets[i].Prefab, assets[i].Position, Quaternion.Euler(assets[i].Angle));
                newAsset.name = assets[i].Prefab + "_" + assets[i].Id;
                newAsset.transform.localScale = assets[i].Size;
                GameObject assetPanel = GetAssetPanel(newAsset);
                AddOptionsPanel(assetPanel, assets[i].Id, newAsset.transform); 
                AssetController ic = newAsset.GetComponentInChildren<AssetController>();

                if (ObjectUtil.IsNotNull(ic))
                {
                    ic.Restore(assets[i]);
                    tmGlobalService.TMAssetsManager.AddObject(newAsset);
                    newAsset.AddComponent<ShowOptionsPanelOnClick>();
                    InstantiateDescriptors(newAsset);
                    newAsset.GetComponentInChildren<TMSpecialComponents>()?.AddComponents();
                }
                else
                {
                    Debug.LogError("Could not find ItemController for " + assets[i].Name);
                }
            }
        }

        /// <summary>
        /// Picks the panel template for a restored asset. The TM_Indication tag is checked first,
        /// so a tagged object gets the indications panel even if its TMItemTypeDescriptor says
        /// Ditch. TryGetComponent only looks at the root object. Anything else, including a
        /// descriptor of type Asset, falls back to the generic asset panel.
        /// </summary>
        private GameObject GetAssetPanel(GameObject assetGO)
        {
            if (assetGO.CompareTag("TM_Indication"))
            {
                return indicationsPanelPrefab.gameObject;
            }

            if (assetGO.TryGetComponent<TMItemTypeDescriptor>(out var tmItemTypeDescriptor))
            {
                if (tmItemTypeDescriptor.ItemType == TMItemType.Ditch)
                {
                    return ditchPanelPrefab.gameObject;
                }

                if (tmItemTypeDescriptor.ItemType == TMItemType.Pipe)
                {
                    return pipePanelPrefab.gameObject;
                }

                if (tmItemTypeDescriptor.ItemType == TMItemType.Mound)
                {
                    return moundPanelPrefab.gameObject;
                }
            }
            return assetsPanelPrefab.gameObject;
        }
        
        /// <summary>
        /// Works like RestoreAssets, but always uses the log-sim panel, applies no saved scale and
        /// registers with the log-sim manager.
        /// </summary>
        private void RestoreLogSimAssets()
        {
            List<TMLogSimAsset> logSimAssets = tmGlobalService.Exercise.TrainingManagerExercise.LogSimAssets;

            for (int i = 0; i < logSimAssets.Count; ++i)
            {
                GameObject newAsset = InstantiateTMObject(logSimAssets[i].Prefab, logSimAssets[i].Position, Quaternion.Euler(logSimAssets[i].Angle));
                newAsset.name = logSimAssets[i].Prefab + "_" + logSimAssets[i].Id;
                GameObject panel = logSimAssetsPanelPrefab.gameObject;
                AddOptionsPanel(panel, logSimAssets[i].Id, newAsset.transform);
                LogSimAssetController ic = newAsset.GetComponentInChildren<LogSimAssetController>();

                if (ObjectUtil.IsNotNull(ic))
                {
                    ic.Restore(logSimAssets[i]);
                    tmGlobalService.TMLogSimAssetsManager.AddObject(newAsset);
                    newAsset.AddComponent<ShowOptionsPanelOnClick>();
                    InstantiateDescriptors(newAsset);
                    newAsset.GetComponentInChildren<TMSpecialComponents>()?.AddComponents();
                }
                else
                {
                    Debug.LogError("Could not find ItemController for " + logSimAssets[i].Name);
                }
            }
        }

        /// <summary>
        /// Returns the template GameObject for a type. None yields null, and a type with no case,
        /// such as Indication, throws ArgumentOutOfRangeException.
        /// </summary>
        public GameObject GetPrefab(TMItemType type)
        {
            switch (type)
            {
                case TMItemType.SpawnPoint:
                    return spawnPointPrefab.gameObject;

                case TMItemType.Asset:
                    return assetsPanelPrefab.gameObject;
                
                case TMItemType.LogSimAsset:
                    return logSimAssetsPanelPrefab.gameObject;
                    
                case TMItemType.Trigger:
                    return triggerPrefab.gameObject;

                case TMItemType.Pallet:
                    return palletPrefab.gameObject;

                case TMItemType.Ditch:
                    return ditchPrefab;

                case TMItemType.Pipe:
                    return pipePrefab;
                
                case TMItemType.Mound:
                    return moundPrefab;

                case TMItemType.None:
                    return null;

                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
