/*
 * The instance with authority reads light states each update, packs them with the vehicle's
 * network id into a SyncLights value, and sends it as a command that the server rebroadcasts to
 * clients by RPC. On other clients, the first message whose vehicle exists locally triggers
 * one-time setup: this object is reparented under that vehicle, any NetworkTransform is removed,
 * handlebar and rotating lights are placed, and light culling masks are retargeted. After that,
 * each message toggles the Light components and writes 1 or 0 into shader properties on the
 * vehicle renderers. Changes to front fog, full beam and dipped beam also raise events.
 */
using System;
using TellaDor.Services;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class VehicleLightsSync : NetAuthorityBehaviour
{
    /// <summary>
    /// Filled by AddBehaviourToGameObject; on receiving clients SetParent replaces its Vehicle with
    /// the vehicle found by network id.
    /// </summary>
    public VehicleLightsDescriptor descriptor;
    /// <summary>
    /// Reused on every update; instanceId is filled once by FindNetID and then kept.
    /// </summary>
    private SyncLights lightsStatus;
    /// <summary>
    /// Scratch property block shared by reads and writes; once OnNetworkDestroy sets it to null,
    /// ApplyLight only toggles Light components.
    /// </summary>
    private MaterialPropertyBlock _block;
    private SkinnedMeshRenderer _meshRenderer;
    /// <summary>
    /// Set only through OnVehicleServiceReady; when non-null, NetUpdate reads blinker, fog and work
    /// states from all main renderers instead of the single skinned mesh.
    /// </summary>
    private GameObject piecesParentDescriptorGO;
    /// <summary>
    /// Sending side fills this in OnVehicleServiceReady, receiving side in SetParent.
    /// </summary>
    private Renderer[] renderers;
    [Inject]
    private IVehicleLightsController lightsController;
    [Inject]
    private VehicleDynamics.IVehicleService vehicle;
    /// <summary>
    /// Set only in SetParent on receivers; it selects whether ApplyLight writes to all renderers or
    /// only to _meshRenderer.
    /// </summary>
    private PiecesParentDescriptor piecesParentDescriptor;
    /// <summary>
    /// Cleared only after the vehicle is found, so setup is retried on later messages until it
    /// succeeds.
    /// </summary>
    private bool _firstTime = true;
    /// <summary>
    /// Last state reported through events, starting all false so a first "on" raises an event;
    /// SendEventsLights compares only three of these keys.
    /// </summary>
    private Dictionary<DataBusKey, bool> _lightsEnabled = new Dictionary<DataBusKey, bool>
    {
        { DataBusKey.BeamLights, false },
        { DataBusKey.FullBeamLights, false },
        { DataBusKey.FrontFogLights, false },
        { DataBusKey.FrontWorkLights, false },
        { DataBusKey.BackWorkLights, false }
    };

    public event Action<DataBusObject> OnDipLights;
    public event Action<DataBusObject> OnBeamLights;
    public event Action<DataBusObject> OnFrontFogLights;

    protected override void NetStart()
    {
        lightsStatus = new SyncLights();
        _block = new MaterialPropertyBlock();
    }

    private void OnVehicleServiceReady()
    {
        piecesParentDescriptorGO = vehicle.MainVehicle.GetComponentInVehicle<PiecesParentDescriptor>().gameObject;
        renderers = vehicle.MainVehicle.GetComponentInVehicle<VehicleMeshDescriptor>().MainMeshes;
    }

    protected override void NetUpdate()
    {
        // While the main vehicle is missing, asks to be notified so the renderer references get
        // filled.
        if (ObjectUtil.IsNull(vehicle.MainVehicle))
        {
            vehicle.SubscribeVehicleReady(OnVehicleServiceReady);
        }

        // Nothing is sent until the controller is ready.
        if (!lightsController.IsReady)
        {
            return;
        }

        FindNetID();

        lightsStatus.PositionLights = lightsController.GetLightStatus(VehicleLightsController.LightID.SideLight);
        lightsStatus.BeamLights = lightsController.GetLightStatus(VehicleLightsController.LightID.DippedBeam);
        lightsStatus.FullBeamLights = lightsController.GetLightStatus(VehicleLightsController.LightID.FullBeam);
        lightsStatus.RearFogLights = lightsController.GetLightStatus(VehicleLightsController.LightID.RearFog);
        lightsStatus.FrontFogLights = lightsController.GetLightStatus(VehicleLightsController.LightID.FrontFog);
        lightsStatus.RearGearLights = lightsController.GetLightStatus(VehicleLightsController.LightID.RearGear);
        lightsStatus.BrakeLights = lightsController.GetLightStatus(VehicleLightsController.LightID.Brake);
        lightsStatus.RearEmergencyLights = lightsController.GetLightStatus(VehicleLightsController.LightID.Emergency);
        lightsStatus.RotatingLights = lightsController.GetLightStatus(VehicleLightsController.LightID.Rotary);

        lightsStatus.BackWorkLights = lightsController.GetLightStatus(VehicleLightsController.LightID.BackWorkLight);
        lightsStatus.FrontWorkLights = lightsController.GetLightStatus(VehicleLightsController.LightID.FrontWorkLight);

        // Values read here overwrite the controller's front fog and front work states; with
        // several renderers, the last one wins, e.g. _FFog 1 on the first and 0 on the second
        // gives FrontFogLights false.
        if (piecesParentDescriptorGO != null)
        {

            foreach (Renderer renderer in renderers)
            {
                renderer.GetPropertyBlock(_block);
                // Only a stored value of exactly 1 counts as on; any other value, such as 0.5,
                // counts as off.
                lightsStatus.LeftBlinkerLights = _block.GetFloat("_LBlinker") == 1f;
                lightsStatus.RightBlinkerLights = _block.GetFloat("_RBlinker") == 1f;
                lightsStatus.FrontFogLights = _block.GetFloat("_FFog") == 1f;
                lightsStatus.FrontWorkLights = _block.GetFloat("_B") == 1f;
            }
        }
        else if (_meshRenderer)
        {
            _meshRenderer.GetPropertyBlock(_block);
            lightsStatus.LeftBlinkerLights = _block.GetFloat("_LBlinker") == 1f;
            lightsStatus.RightBlinkerLights = _block.GetFloat("_RBlinker") == 1f;
        }

        CmdSendLights(lightsStatus);
    }

    /// <summary>
    /// Runs on the server, which relays the status unchanged to every client.
    /// </summary>
    [Command(channel = 2)]
    private void CmdSendLights(SyncLights fullStatus)
    {
        RpcReceiveLights(fullStatus);
    }

    [ClientRpc(channel = 2)]
    private void RpcReceiveLights(SyncLights fullStatus)
    {
        // The authority copy already drives its own lights, so it ignores the echo.
        if (hasAuthority)
        {
            return;
        }

        if (_firstTime)
        {
            // If this client has not spawned the vehicle yet, the whole message is dropped, light
            // state included, and setup is tried again on the next one.
            if (ClientScene.FindLocalObject(fullStatus.instanceId) == null)
            {
                return;
            }

            _firstTime = false;

            SetParent(fullStatus);
            LoadMaterials();
        }

        ApplyLightStatus(fullStatus);
    }

    private void ApplyLightStatus(SyncLights status)
    {
        // Events run before the lights are applied; each ApplyLight call pairs a descriptor light
        // array, its flag and its shader property.
        SendEventsLights(status);
        ApplyLight(descriptor.PositionLights, status.PositionLights, "_Position");
        ApplyLight(descriptor.BeamLights, status.BeamLights, "_Dips");
        ApplyLight(descriptor.FullBeamLights, status.FullBeamLights, "_Beams");
        ApplyLight(descriptor.RearFogLights, status.RearFogLights, "_BFog");
        ApplyLight(descriptor.FrontFogLights, status.FrontFogLights, "_FFog");
        ApplyLight(descriptor.LeftBlinkerLights, status.LeftBlinkerLights, "_LBlinker");
        ApplyLight(descriptor.RightBlinkerLights, status.RightBlinkerLights, "_RBlinker");
        ApplyLight(descriptor.RearGearLights, status.RearGearLights, "_BackGear");
        ApplyLight(descriptor.BrakeLights, status.BrakeLights, "_Brakes");
        ApplyLight(descriptor.RearEmergencyLights, status.RearEmergencyLights, "_Emergency");
        ApplyLight(descriptor.RotatingLights, status.RotatingLights, "_R");
        ApplyLight(descriptor.FrontWorkLights, status.FrontWorkLights, "_B");
        ApplyLight(descriptor.BackWorkLights, status.BackWorkLights, "_G");
    }

    private void SendEventsLights(SyncLights status)
    {
        // An event fires only when the flag differs from the last value stored, so an unchanged
        // status raises nothing.
        if (status.FrontFogLights != _lightsEnabled[DataBusKey.FrontFogLights])
        {
            _lightsEnabled[DataBusKey.FrontFogLights] = status.FrontFogLights;
            if (ObjectUtil.IsNotNull(OnFrontFogLights))
            {
                OnFrontFogLights(new DataBusObject(DataBusKey.FrontFogLights, _lightsEnabled[DataBusKey.FrontFogLights]));
            }
        }

        if (status.FullBeamLights != _lightsEnabled[DataBusKey.FullBeamLights])
        {
            _lightsEnabled[DataBusKey.FullBeamLights] = status.FullBeamLights;
            if (ObjectUtil.IsNotNull(OnBeamLights))
            {
                OnBeamLights(new DataBusObject(DataBusKey.FullBeamLights, _lightsEnabled[DataBusKey.FullBeamLights]));
            }
        }

        if (status.BeamLights != _lightsEnabled[DataBusKey.BeamLights])
        {
            _lightsEnabled[DataBusKey.BeamLights] = status.BeamLights;
            if (ObjectUtil.IsNotNull(OnDipLights))
            {
                OnDipLights(new DataBusObject(DataBusKey.BeamLights, _lightsEnabled[DataBusKey.BeamLights]));
            }
        }
    }

    /// <summary>
    /// Toggles each Light, then sets the shader float to 1 or 0. It reads the renderer's current
    /// block before writing so that other properties already in it are kept.
    /// </summary>
    private void ApplyLight(Light[] lights, bool status, string keyForShader)
    {
        foreach (Light light in lights)
        {
            light.enabled = status;
        }

        if (ObjectUtil.IsNull(_block))
        {
            return;
        }

        if (piecesParentDescriptor != null)
        {
            foreach (Renderer renderer in renderers)
            {
                renderer.GetPropertyBlock(_block);
                _block.SetFloat(keyForShader, status ? 1f : 0f);
                renderer.SetPropertyBlock(_block);
            }
        }
        else
        {
            _meshRenderer.GetPropertyBlock(_block);
            _block.SetFloat(keyForShader, status ? 1f : 0f);
            _meshRenderer.SetPropertyBlock(_block);
        }
    }

    private void FindNetID()
    {
        // The id is looked up only while unset, while the skinned mesh reference is refreshed on
        // every call.
        if (ObjectUtil.IsNull(lightsStatus.instanceId) || lightsStatus.instanceId.IsEmpty())
        {
            lightsStatus.instanceId = descriptor.Vehicle.GetComponent<NetworkIdentity>().netId;
        }

        _meshRenderer = descriptor.Vehicle.mainSkinnedMesh;
    }

    /// <summary>
    /// Cuando recibe el networkID, lo buscamos y nos saltamos el arbol de scena, haciendonos su "hijo".
    /// </summary>
    private void SetParent(SyncLights fullStatus)
    {
        GameObject vehicle = ClientScene.FindLocalObject(fullStatus.instanceId);
        descriptor.Vehicle = vehicle.GetComponentInChildren<VehicleMeshDescriptor>();
        renderers = vehicle.GetComponentInChildren<VehicleMeshDescriptor>().MainMeshes;

        piecesParentDescriptor = vehicle.GetComponentInChildren<PiecesParentDescriptor>();

        // Attaches to the pieces container when the vehicle has one, otherwise to the vehicle
        // root; resetting the local pose then puts the lights exactly on that parent.
        if (piecesParentDescriptor != null)
        {
            transform.SetParent(piecesParentDescriptor.piecesParent);
        }
        else
        {
            transform.SetParent(vehicle.transform);
        }

        _meshRenderer = descriptor.Vehicle.mainSkinnedMesh;

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        // With the NetworkTransform gone, position comes from the new parent rather than from
        // transform sync.
        RemoveNetworkTransform();

        PositionHandlebarLights(vehicle);
        PositionMultipleHandlebarLights(vehicle);
        PositionRotatingLights(vehicle);
    }

    private void RemoveNetworkTransform()
    {
        NetworkTransform networkTransform = transform.GetComponent<NetworkTransform>();
        if (networkTransform != null)
        {
            UnityEngine.Object.DestroyImmediate(networkTransform, true);
        }
    }

    private void PositionHandlebarLights(GameObject vehicle)
    {
        // The lambdas defer both lookups to the utility; the multiple-handlebar variant below uses
        // the same call with different descriptor types.
        VehicleLightsUtils.PositionHandlebarLights(() => vehicle.GetComponent<HandlebarDescriptor>(), () => descriptor.GetComponent<HandlebarElementsDescriptor>());
    }

    private void PositionMultipleHandlebarLights(GameObject vehicle)
    {
        VehicleLightsUtils.PositionHandlebarLights(() => vehicle.GetComponent<MultipleHandlebarDescriptor>(), () => descriptor.GetComponent<MultipleHandlebarElementsDescriptor>());
    }
    private void LoadMaterials()
    {
        // Only lights whose mask is exactly the G_UserVehicle layer bit are moved to Default;
        // masks with any other bits set are left unchanged.
        foreach (Light light in GetComponentsInChildren<Light>(true))
        {
            if (light.cullingMask == (1 << LayerMask.NameToLayer("G_UserVehicle")))
            {
                light.cullingMask = 1 << LayerMask.NameToLayer("Default");
            }
        }
    }

    private void PositionRotatingLights(GameObject vehicle)
    {
        SelectionRotatingLightContainerDescriptor selectionLightDescriptor = vehicle.GetComponent<SelectionRotatingLightContainerDescriptor>();
        if (ObjectUtil.IsNotNull(selectionLightDescriptor))
        {
            List<Transform> selectionRotatingLightContainers = selectionLightDescriptor.selectionRotatingLightContainers;

            // Light i is attached to container i. A null container skips that index, and if the
            // two counts differ, every index is skipped with a warning.
            for (int i = 0; i < selectionRotatingLightContainers.Count; i++)
            {
                if (ObjectUtil.IsNull(selectionRotatingLightContainers[i]))
                {
                    Debug.LogWarning("Rotary container is missing: " + i);
                    continue;
                }
                else if (selectionRotatingLightContainers.Count != descriptor.rotatingLights.Length)
                {
                    Debug.LogWarning("VehicleLightsDescriptor" + descriptor.rotatingLights.Length + " lenght and SelectionRotatingLightContainerDescriptor " + selectionRotatingLightContainers.Count + " length is different.");
                    continue;
                }
                descriptor.RotatingLights[i].transform.SetParent(selectionRotatingLightContainers[i]);
                descriptor.RotatingLights[i].transform.localPosition = Vector3.zero;
            }
        }
    }

    private bool[] DescriptorListToBoolList(Light[] lights)
    {
        bool[] status = new bool[lights.Length];
        for (int i = 0; i < lights.Length; i++)
        {
            status[i] = lights[i].enabled;
        }
        return status;
    }

    protected override bool ShouldAddBehaviour()
    {
        // The behaviour is added only to objects carrying a VehicleLightsDescriptor.
        return ObjectUtil.IsNotNull(
            GetComponent<VehicleLightsDescriptor>());
    }

    protected override void AddBehaviourToGameObject()
    {
        descriptor = GetComponent<VehicleLightsDescriptor>();
        RemoveNetworkTransform();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 3;
    }

    public override void OnNetworkDestroy()
    {
        // After this, ApplyLight stops writing shader values, because it returns early when _block
        // is null.
        if (ObjectUtil.IsNotNull(_block))
        {
            _block.Clear();
            _block = null;
        }
        if (ObjectUtil.IsNotNull(_lightsEnabled))
        {
            _lightsEnabled.Clear();
            _lightsEnabled = null;
        }
    }

    /// <summary>
    /// Passed whole as the command and RPC parameter; instanceId lets receivers find the vehicle
    /// these lights belong to.
    /// </summary>
    private struct SyncLights
    {
        public NetworkInstanceId instanceId;
        public bool PositionLights;
        public bool BeamLights;
        public bool FullBeamLights;
        public bool RearFogLights;
        public bool FrontFogLights;
        public bool LeftBlinkerLights;
        public bool RightBlinkerLights;
        public bool RearGearLights;
        public bool BrakeLights;
        public bool RearEmergencyLights;
        public bool RotatingLights;
        public bool WarningLights;
        public bool FrontWorkLights;
        public bool BackWorkLights;
    }
}
