/*
 * Collects the scene's UnloadZoneContainer objects, listens to their cargo-change events and
 * totals the cargo added to zones. InitializedByService must run first. It stores the services,
 * fetches the user's load manager and the deformable terrains, and gives tagged static zones their
 * terrain. It then subscribes every zone found and registers ditches by raycasting down to find
 * the terrain under each one. CreateMessage packs zone fill ratios by id into
 * UnloadZonesStatusData. SendZonesData sends them on a timer when a change is flagged, and
 * ApplyZoneChanges writes received ratios back by id. Dispose removes the event hooks and the
 * ditch map.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.IoC;
using System.Linq;
using AGXUnity.Model;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;

//class that list all unload zones in the map and sends its information when a change occurs 
public class SceneryCargoManager : MonoBehaviour, ISceneryCargoManager
{
    /// <summary>
    /// Zones in subscription order. CreateMessage and GetDumpersFillLevels index this list, so
    /// their arrays follow the same order.
    /// </summary>
    private List<UnloadZoneContainer> unloadZonesList = new List<UnloadZoneContainer>();

    private IDeformableTerrainsOperationsService deformableTerrainOperationsService;
    private IVehicleService vehicleService;
    private INetworkMessageService netService;
    private ILoadManager userLoadManager;
    private List<DeformableTerrain> deformableTerrains;
    /// <summary>
    /// Sends per second: the coroutine waits 1/10 s, that is 0.1 s, between checks.
    /// </summary>
    private float sendRate = 10;
    private bool isSimulator;
    /// <summary>
    /// SendZonesData sends only while this is true, then clears it after each check.
    /// </summary>
    private bool anyZoneHasChange = false;
    /// <summary>
    /// True only while SetDumpersLoadLevel resets zone contents. Cargo events that arrive in that
    /// window are not added to the total.
    /// </summary>
    private bool is_PI_Operation = false;
    private float LoadLevelInDumperSinceLastOperation = 0.0f; //e.g. 3T loaded+0.5m3 +1m3 + .1 m3 = 4.6f
    private float LoadLevelInLoadZoneSinceLastOperation = 0.0f; //e.g. 3T loaded+0.5m3 +1m3 + .1 m3 = 4.6f
    private NetworkMessageID networkMessageId;
    private NetworkMessageID networkMessageId2;
    TellaDor.SimulatorModes.Mode simMode;
    /// <summary>
    /// Keyed by component name. A second ditch with the same name replaces the first.
    /// </summary>
    private Dictionary<string, IDitch> ditches;

    public event Action OnDumpersLoadLevelChanged;
    public event Action<float[]> OnUserClearDumpersLoad;
    public event Action<float> OnShovelUnloaded;
    public event Action<float, UnloadZoneContainer> OnUnloaded;

    public void InitializedByService(IDeformableTerrainsOperationsService _deformableTerrainOperationsService,
                                     INetworkMessageService _netService,
                                     IVehicleService _vehicleService,
                                     bool _isSimulator,
                                     TellaDor.SimulatorModes.Mode _simMode,
                                     ITrainingManagerSceneService _tmService)
    {
        this.deformableTerrainOperationsService = _deformableTerrainOperationsService;
        this.netService = _netService;
        this.vehicleService = _vehicleService;
        this.isSimulator = _isSimulator;
        // Fetched once here. The user bucket methods below do nothing if this is null.
        this.userLoadManager = deformableTerrainOperationsService.GetUserLoadManager();
        this.deformableTerrains = deformableTerrainOperationsService.GetDeformableTerrains();
        this.simMode = _simMode;
        this.ditches = new Dictionary<string, IDitch>();

        UnloadZoneContainer[] objectsInScene = FindObjectsOfType<UnloadZoneContainer>();
        // Only zones whose GameObject has a MultiTag containing StaticAGXProp get terrain
        // references. All zones found, tagged or not, are subscribed in the next loop.
        List<UnloadZoneContainer> allStaticObjects = objectsInScene != null ? objectsInScene
            .Where(asset => ObjectUtil.IsNotNull(asset.gameObject.GetComponent<MultiTag>())
                && asset.GetComponent<MultiTag>().Tags
                .Contains(Tags.StaticAGXProp)).ToList()
                : null;


        for (int i = 0; i < allStaticObjects.Count; i++)
        {
            AddReferencesToDeformableTerrainAndInit(allStaticObjects[i].gameObject);
        }

        for (int i = 0; i < objectsInScene.Length; i++)
        {
            SubscribeToCargoOperations(objectsInScene[i]);
        }

        // Ditches are registered last, after deformableTerrains is set, because the terrain search
        // below walks that list.
        RegisterDitches(_tmService);
    }

    /// <summary>
    /// Only DitchController and PipelineDepthController are accepted, and any other type throws
    /// before it is stored. A ditch with no terrain under it is still stored by name but is not
    /// initialized.
    /// </summary>
    private void InitializeDitch(IDitch ditch)
    {
        GameObject go;

        if (ditch is DitchController ditchController)
        {
            ditches[ditchController.name] = ditchController;
            go = ditchController.gameObject;
        }
        else if (ditch is PipelineDepthController pipelineController)
        {
            ditches[pipelineController.name] = pipelineController;
            go = pipelineController.gameObject;
        }
        else
        {
            throw new ArgumentException("Unsupported IDitch type: " + ditch.GetType().Name);
        }

        DeformableTerrain deformableTerrain = GetDeformableTerrainInsideDitch(go);
        if (deformableTerrain != null)
        {
            ditch.InitializeDitch(deformableTerrain);
        }
    }

    public void AddedInstructorUnloadZoneContainerToSIM(UnloadZoneContainer unloadZoneRemoteVehicle)
    {
        SubscribeToCargoOperations(unloadZoneRemoteVehicle);
    }

    private void AddReferencesToDeformableTerrainAndInit(GameObject asset)
    {
        // Both components are searched in children and either may be absent. Each is set up only
        // if found.
        BucketManager bucket = asset.GetComponentInChildren<BucketManager>();
        AGXParticlesDetector particlesDetector = asset.GetComponentInChildren<AGXParticlesDetector>();

        List <DeformableTerrain> deformableTerrains = deformableTerrainOperationsService.GetDeformableTerrains();

        if (bucket != null)
        {
            // Always uses the first deformable terrain, so the list must not be empty here.
            bucket.InitializedByService(deformableTerrains[0], simMode);
        }
        particlesDetector?.SetDeformableTerrain(deformableTerrains[0]);
    }
    private void RegisterDitches(ITrainingManagerSceneService _tmService)
    {
        // With no training manager service, no ditches are registered and GetDitches returns null.
        if (_tmService != null)
        {
            foreach (var ditch in _tmService.Ditches)
            {
                InitializeDitch(ditch);
            }
        }
    }

    private DeformableTerrain GetDeformableTerrainInsideDitch(GameObject go)
    {
        BoxCollider ditch = go.GetComponent<BoxCollider>();
        LayerMask terrainLayerMask = LayerMask.GetMask("P_Ground", "P_GroundTerrain");

        if (ditch != null)
        {
            // Five rays start 20 m above the box's centre and corners and reach 40 m down. This
            // covers ground from 20 m above to 20 m below each point, on the two ground layers
            // only. The first hit whose collider is a known terrain's TerrainCollider decides the
            // result. A hit on any other collider moves on to the next point.
            Vector3[] raycastPoints = GetBoxColliderRaycastPoints(ditch);

            foreach (var point in raycastPoints)
            {
                Vector3 origin = point + Vector3.up * 20f; // puntos Raycast a 20 metros de altitud para asegurar que detecta el terreno
                Vector3 direction = Vector3.down; // hacia abajo para detectar el terreno
                float maxDistance = 40f; // rango de detección del raycast

                // Realizar el Raycast
                if (Physics.Raycast(origin, direction, out RaycastHit hit, maxDistance, terrainLayerMask))
                {
                    foreach (var dt in deformableTerrains)
                    {
                        TerrainCollider terrainCollider = dt.GetComponent<DeformableTerrainDescriptor>()?.TerrainCollider;

                        if (hit.collider == terrainCollider) // Si el collider detectado es el de este terreno, retornarlo
                        {
                            return dt;
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("GameObject " + go.name + " does not have a BoxCollider component");
        }

        // Reached when no ray hits a known terrain, and also after the missing-BoxCollider error,
        // so that case logs both messages.
        Debug.LogError("GameObject " + go.name + " is NOT over any terrain");
        return null;
    }

    // Función para obtener los puntos para Raycasts a partir del BoxCollider (sabiendo el tamaño del collider) 
    // uno en el centro, uno hacia abajo a la izquierda, uno hacia abajo a la derecha, uno hacia arriba a la izquierda y uno hacia arriba a la derecha
    private Vector3[] GetBoxColliderRaycastPoints(BoxCollider collider)
    {
        // The points lie on the box's centre plane, with no vertical offset, and are turned into
        // world space so the box's rotation and scale apply. For example, size (4, 2, 6) at centre
        // zero gives local corners (±2, 0, ±3).
        Vector3[] raycastPoints = new Vector3[5];

        // Obtener el centro del BoxCollider
        Vector3 center = collider.center;
        // Calcular la mitad del tamaño del BoxCollider para calcular los cuatro puntos
        Vector3 halfSize = collider.size * 0.5f;

        // Primer raycast sale del centro del BoxCollider
        raycastPoints[0] = collider.transform.TransformPoint(center);
        // Segundo raycast, inferior a la izquierda
        raycastPoints[1] = collider.transform.TransformPoint(center + new Vector3(-halfSize.x, 0, -halfSize.z)); 
        // Tercer raycast, inferior a la derecha
        raycastPoints[2] = collider.transform.TransformPoint(center + new Vector3(halfSize.x, 0, -halfSize.z)); 
        // Cuarto raycast, superior a la izquierda
        raycastPoints[3] = collider.transform.TransformPoint(center + new Vector3(-halfSize.x, 0, halfSize.z));
        // Quinto raycast, superior a la derecha
        raycastPoints[4] = collider.transform.TransformPoint(center + new Vector3(halfSize.x, 0, halfSize.z));

        return raycastPoints;
    }

    public void SubscribeToCargoOperations(UnloadZoneContainer UZContainer)
    {
        // Duplicates are not checked. Subscribing the same zone twice lists it twice and runs
        // CargoOperations twice for each change.
        unloadZonesList.Add(UZContainer);
        UZContainer.OnCargoVariationInZone += CargoOperations;
    }

    public void UnsubscribeToCargoOperations(UnloadZoneContainer UZContainer)
    {
        // Remove takes out only the first matching entry.
        UZContainer.OnCargoVariationInZone -= CargoOperations;
        unloadZonesList.Remove(UZContainer);
    }

    /**************  User Requests *************/
    /// <summary>
    /// Empties the dumpers of all unload zones
    /// </summary>
    public void SetLoadDumpersAsEmpty()
    {
        SetDumpersLoadLevel(0);
    }
    /// <summary>
    /// Empties the user's bucket
    /// </summary>
    public void SetUserDumperLoadLevel0()
    {
        // Each user bucket request goes to the load manager and does nothing when there is none.
        userLoadManager?.ResetContent();
    }
    /// <summary>
    /// Load dumpers with a certain level and ratios provided by user
    /// </summary>
    public void SetUserDumperLoadLevel25()
    {
        userLoadManager?.Set25PercentBucket();
    }
    public void SetUserDumperLoadLevel50()
    {

        userLoadManager?.Set50PercentBucket();
    }

    public void SetUserDumperLoadLevel75()
    {
        userLoadManager?.Set75PercentBucket();
    }

    public void SetUserDumperLoadLevel100()
    {
        userLoadManager?.Set100PercentBucket();
    }

    /// <summary>
    /// Set only in SetDumpersLoadLevel, to the fill rate passed in.
    /// </summary>
    public float DumpersLoadLevelSettedFromPI { get; private set; }

    public float CargoUnloaded => LoadLevelInLoadZoneSinceLastOperation;

    // Carga y descarga de material (añade material o lo extrae)
    private void CargoOperations(float addedCargo, UnloadZoneContainer unloadZoneContainer)
    {
        // Only positive additions outside a reset are counted. Cargo removed from a zone, which
        // arrives as a negative value, is ignored.
        if (addedCargo > 0.0f && !is_PI_Operation)
        {
            // Listeners are told before the running total changes. For example, additions of 0.5
            // and 1.0 make CargoUnloaded 1.5.
            OnUnloaded?.Invoke(addedCargo, unloadZoneContainer);
            if (addedCargo > 0.0f)
            {
                LoadLevelInLoadZoneSinceLastOperation += addedCargo;
            }
        }
    }

    // Vacía las tolvas
    private void SetDumpersLoadLevel(float fillRate)
    {
        // The flag covers the whole reset loop, so change events raised during the resets are not
        // added to the total.
        is_PI_Operation = true;

        foreach (UnloadZoneContainer UZContainer in unloadZonesList)
        {
            // Each zone's child load manager is reset. The fillRate argument is only recorded, on
            // the line after the flag is cleared.
            UZContainer.gameObject.GetComponentInChildren<ILoadManager>()?.ResetContent();
        }

        is_PI_Operation = false;
        DumpersLoadLevelSettedFromPI = fillRate;
    }

    /// <summary>
    /// Answers the requesting connection with the current status, then starts the periodic sender.
    /// Each call starts one more SendZonesData loop.
    /// </summary>
    private void InitialStatusRequested(NetworkMessage netmsg)
    {
        UnloadZonesStatusNetMessage msg = new UnloadZonesStatusNetMessage();
        msg.Data = CreateMessage();

        if (msg.Data != null)
        {
            netService.ServerSendMessageToClient(netmsg.conn, NetMessageType.UNLOAD_CARGO, msg);
        }
        StartCoroutine("SendZonesData");
    }

    /// <summary>
    /// Runs until its coroutines are stopped, checking the change flag every 1/sendRate seconds.
    /// </summary>
    IEnumerator SendZonesData()
    {
        while (true)
        {
            if (anyZoneHasChange)
            {
                UnloadZonesStatusNetMessage msg = new UnloadZonesStatusNetMessage();
                UnloadZonesStatusData data = CreateMessage();

                if (data != null)
                {
                    msg.Data = data;
                    netService.ClientSendMessageToServer(NetMessageType.UNLOAD_CARGO, msg);
                }
                anyZoneHasChange = false;
            }
            yield return new WaitForSeconds(1f / sendRate);
        }
    }

    private UnloadZonesStatusData CreateMessage()
    {
        UnloadZonesStatusData data = new UnloadZonesStatusData();
        // The array has one entry per listed zone, so an empty list gives a zero-length array. The
        // result is never null, so the callers' null checks always pass.
        data.zonesData = new UnloadZonesStatusData.ZoneData[unloadZonesList.Count];

        for (int i = 0; i < unloadZonesList.Count; i++)
        {
            data.zonesData[i].id = unloadZonesList[i].id;
            data.zonesData[i].value = unloadZonesList[i].GetCargoRatio;
        }
        return data;
    }

    private float[] GetDumpersFillLevels()
    {
        float[] fillLevel = new float[unloadZonesList.Count];
        for (int i = 0; i < fillLevel.Length; i++)
        {
            // Same ratios as CreateMessage, without the ids, in list order.
            fillLevel[i] = unloadZonesList[i].GetCargoRatio;
        }

        return fillLevel;
    }

    void ZonesDataReceived(BaseNetMessage message)
    {
        UnloadZonesStatusNetMessage msg = message as UnloadZonesStatusNetMessage;
        ApplyZoneChanges(msg.Data);
    }

    void ApplyZoneChanges(UnloadZonesStatusData data)
    {
        // Each received entry is matched to zones by id. Ids with no matching zone are skipped,
        // and zones missing from the message keep their ratio.
        for (int i = 0; i < (data.zonesData).Length; i++)
        {
            foreach (UnloadZoneContainer unloadZoneContainer in unloadZonesList)
            {
                if (unloadZoneContainer.id == data.zonesData[i].id)
                {
                    unloadZoneContainer.SetCargoRatioFromOthers(data.zonesData[i].value);
                }
            }
        }
    }

    public List<UnloadZoneContainer> GetUnloadZoneContainers => unloadZonesList;


    public bool HasAnyZoneChange => anyZoneHasChange;

    public void Dispose()
    {
        RuntimeObjectRegistry<IDitch>.OnRegistered -= InitializeDitch;
        ditches?.Clear();
        // Walks backwards because UnsubscribeToCargoOperations removes entries from this list.
        for (int i = unloadZonesList.Count - 1; i >= 0; i--)
        {
            UnsubscribeToCargoOperations(unloadZonesList[i]);
        }
        if (isSimulator)
        {
            // Coroutines are stopped only when the simulator flag was set at initialization.
            StopAllCoroutines();
        }
    }

    public IDitch GetDitch(string name)
    {
        // Returns null for an unknown name instead of throwing.
        return ditches.ContainsKey(name) ? ditches[name] : null;
    }

    public List<IDitch> GetDitches()
    {
        // Returns a new list of the stored ditches, or null rather than an empty list when there
        // are none.
        return ditches?.Count > 0 ? ditches?.Values.ToList() : null;
    }
}
