/*
 * Attaches a vehicle's rotating lights to the light containers on the main vehicle's model across
 * the network. Once the main vehicle is ready, each net update sends the network id of its Model3D
 * to the server, which relays it to all clients. Clients without authority then look up that
 * object and reparent each rotating light under its matching container. The field lastId is shared
 * by NetUpdate and SetParentship: it caches the id to send and also records the last id that was
 * applied.
 */
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using VehicleDynamics;

public class AttachRotaryLightSync : NetAuthorityBehaviour
{
    /// <summary>
    /// Also used to detect repeats. SetParentship ignores any id equal to this one, so a relayed id
    /// does not reparent again once it has been applied.
    /// </summary>
    private NetworkInstanceId lastId = NetworkInstanceId.Invalid;
    private VehicleLightsDescriptor _lightsDescriptor;
    [Inject] private IVehicleService vehicleService;

    protected override bool ShouldAddBehaviour()
    {
        VehicleLightsDescriptor light = GetComponent<VehicleLightsDescriptor>();
        return ObjectUtil.IsNotNull(light) && light.RotatingLights.Length > 0;
    }

    protected override void AddBehaviourToGameObject(){}

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }

    protected override void NetStart()
    {
        base.NetStart();
        _lightsDescriptor = GetComponent<VehicleLightsDescriptor>();
    }

    protected override void NetUpdate()
    {
        if(ObjectUtil.IsNull(vehicleService.MainVehicle) || !vehicleService.MainVehicle.IsReady)
        {
            return;
        }

        if(lastId == NetworkInstanceId.Invalid)
        {
            lastId = vehicleService.MainVehicle.Model3D.GetComponent<NetworkIdentity>().netId;
        }
        CmdSendParent(lastId);
    }

    [Command(channel = 5)]
    void CmdSendParent(NetworkInstanceId id)
    {
        RpcReceiveParent(id);
    }

    [ClientRpc(channel = 5)]
    void RpcReceiveParent(NetworkInstanceId id)
    {
        if (hasAuthority)
            return;

        SetParentship(id);
    }

    void SetParentship(NetworkInstanceId id)
    {
        if (id == lastId)
            return;

        lastId = id;
        // An invalid id detaches this object to the scene root instead of looking up a parent.
        if (lastId == NetworkInstanceId.Invalid)
        {
            transform.parent = null;
        }
        else
        {
            GameObject go = ClientScene.FindLocalObject(lastId);
            SetParentRotaryLights(go);
        }
    }

    void SetParentRotaryLights(GameObject localSceneObject)
    {
        SelectionRotatingLightContainerDescriptor selectVehicleRotatingLight = localSceneObject.GetComponent<SelectionRotatingLightContainerDescriptor>();
        if (ObjectUtil.IsNotNull(selectVehicleRotatingLight) && ObjectUtil.IsNotNull(_lightsDescriptor))
        {
            // Pairs light i with container i. Each light is snapped onto its container with zero
            // local offset and identity rotation.
            for(int i = 0 ; i < selectVehicleRotatingLight.selectionRotatingLightContainers.Count ; i++)
            {
                _lightsDescriptor.RotatingLights[i].transform.SetParent(selectVehicleRotatingLight.selectionRotatingLightContainers[i]);
                _lightsDescriptor.RotatingLights[i].transform.localPosition = Vector3.zero;
                _lightsDescriptor.RotatingLights[i].transform.localRotation = Quaternion.identity;
            }
        }
    }
}
