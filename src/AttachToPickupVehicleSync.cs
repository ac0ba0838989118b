/*
 * Attaches a set of snow chains to the main vehicle across the network. Once the main vehicle is
 * ready, each net update sends the network id of its Model3D through a command and a client RPC.
 * Clients without authority resolve that id and run SetParent. SetParent hands the chain visuals
 * to the wheels of the first two axles and the splash collider to the model's parent. It then
 * places this object on the model with zero local offset and rotation.
 */
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using VehicleDynamics;

public class AttachToPickupVehicleSync : NetAuthorityBehaviour
{
    /// <summary>
    /// Holds both the id to send and the last id that was applied. SetParentship returns early when
    /// a received id equals it, so the reparenting runs once per new id.
    /// </summary>
    private NetworkInstanceId lastId = NetworkInstanceId.Invalid;
    [Inject] private IVehicleService vehicleService;
    [SerializeField] private Chains chainsDescriptor;

    protected override void NetStart()
    {
        base.NetStart();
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
        // An invalid id detaches this object to the scene root.
        if (lastId == NetworkInstanceId.Invalid)
        {
            transform.parent = null;
        }
        else
        {
            GameObject go = ClientScene.FindLocalObject(lastId);
            SetParent(go);
        }
    }

    void SetParent(GameObject localSceneObject)
    {
        // Needs a WheelsDescriptor with at least two axles and two chain visuals per side. Left
        // and right visuals 0 go with axle 0, and visuals 1 go with axle 1.
        WheelsDescriptor wheelsDescriptor = localSceneObject.GetComponent<WheelsDescriptor>();
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(wheelsDescriptor.axles[0].leftWheel.wheel, chainsDescriptor.GetVisualLeft[0].transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(wheelsDescriptor.axles[0].rightWheel.wheel, chainsDescriptor.GetVisualRight[0].transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(wheelsDescriptor.axles[1].leftWheel.wheel, chainsDescriptor.GetVisualLeft[1].transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(wheelsDescriptor.axles[1].rightWheel.wheel, chainsDescriptor.GetVisualRight[1].transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(localSceneObject.transform.parent, chainsDescriptor.GetSplashCollider.transform);
        Transform myTrans = transform;
        myTrans.parent = localSceneObject.transform;
        myTrans.localPosition = Vector3.zero;
        myTrans.localRotation = Quaternion.identity;
    }

    protected override bool ShouldAddBehaviour()
    {
        return ObjectUtil.IsNotNull(GetComponent<Chains>());
    }

    protected override void AddBehaviourToGameObject()
    {
        // Any NetworkTransform is removed immediately, so the object's pose comes only from the
        // reparenting in SetParent. The Chains component is then cached for that step.
        NetworkTransform netTransform = GetComponent<NetworkTransform>();
        if(ObjectUtil.IsNotNull(netTransform))
        {
            DestroyImmediate(netTransform, true);
        }

        chainsDescriptor = GetComponent<Chains>();
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 1;
    }
}
