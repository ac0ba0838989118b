/*
 * Keeps an effect object parented to the main vehicle on every client other than the one with
 * authority. On the authority side, once IVehicleService reports a ready MainVehicle, the
 * vehicle's network id is cached in lastId and sent to the server on each NetUpdate. The server
 * relays it by RPC, and each other client resolves the id locally and reparents the object,
 * picking special mount points for overheat smoke, dust and flame particles by their tags. An
 * optional coroutine periodically snaps drifted local offsets back to zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using Zenject;

public class AttachToVehicleGraphicUnsync : NetAuthorityBehaviour
{
	#region SerializedMembers
	// Serialized attributes go here
	public bool keepOn;
	#endregion

	#region NetSyncVars
	#endregion


	#region Dependencies

	[Inject] private IVehicleService vehicleService;
	#endregion


	#region PrivateMembers
	#endregion


	#region NetStart

	protected override void NetStart()
	{
		base.NetStart();
		if (!keepOn)
			return;
		StartCoroutine(KeepOriented());
	}
	#endregion


	#region NetUpdate

	protected override void NetUpdate()
	{
		if (ObjectUtil.IsNull(vehicleService.MainVehicle) || !vehicleService.MainVehicle.IsReady)
			return;
		// The id is read only once and later updates resend the cached value. So lastId holds the
		// sent id on the authority client and the last applied id on the others.
		if (lastId == NetworkInstanceId.Invalid)
			lastId = vehicleService.MainVehicle.Model3D.GetComponent<NetworkIdentity>().netId;
		CmdSendParent(lastId);
	}
	#endregion


	#region CommandMethods

	[Command(channel = 5)]
	private void CmdSendParent(NetworkInstanceId id)
	{
		RpcReceiveParent(id);
	}

	
	#endregion

	#region RpcMethods
	[ClientRpc(channel = 5)]
	private void RpcReceiveParent(NetworkInstanceId id)
	{
		// The sender already has its parent, so only the other clients apply it.
		if (hasAuthority)
			return;
		SetParentship(id);
	}
	#endregion

	#region OtherMethods

	private void SetParentship(NetworkInstanceId id)
	{
		// An RPC naming the current parent is ignored, which keeps the resend on every update
		// cheap.
		if (id == lastId)
			return;
		// If the target has not spawned here yet, lastId stays unchanged, so the next RPC tries
		// again.
		if (id != NetworkInstanceId.Invalid && ClientScene.FindLocalObject(id) == null)
			return;
		lastId = id;
		if (lastId == NetworkInstanceId.Invalid)
		{
			transform.parent = null;
			return;
		};
		var localObject = ClientScene.FindLocalObject(lastId);
		if (localObject.GetComponent<OverHeatSmokeDescriptor>()!=null)
		{
			// Tags are checked on this object and descriptors on the target. For example, a smoke
			// particle on a vehicle with an OverHeatSmokeDescriptor sits at smokePosition, while a
			// flame particle on the same vehicle goes on to the pivot branch below.
			if (GetComponent<MultiTag>().Tags.Contains(Tags.OverheatSmokeParticle))
			{
				Vector3 position = Vector3.zero;
				position = localObject.GetComponent<OverHeatSmokeDescriptor>().smokePosition;
				SetParent(localObject,position);
				return;
			}
		}

		if (localObject.GetComponent<VehicleDynamics.Descriptors.DustParticleDescriptor>() != null)
		{
			if (GetComponent<MultiTag>().Tags.Contains(Tags.DustParticle))
			{
				Vector3 position = Vector3.zero;
				GameObject pivot = localObject.GetComponent<VehicleDynamics.Descriptors.DustParticleDescriptor>()
					.particlePivot.gameObject;
				SetParent(pivot,position);
				return;
			}
		}

		if (localObject.GetComponent<OverHeatSmokeDescriptor>()!=null)
		{
			if (GetComponent<MultiTag>().Tags.Contains(Tags.OverheatSmokeFlamesParticle))
			{
				localObject = localObject.GetComponent<OverHeatSmokeDescriptor>().pivot.gameObject;
				SetParent(localObject);
				return;
			}
		}
		SetParent(localObject);
	}

	private void SetParent(GameObject localObject)
	{
		transform.SetParent(localObject.transform);
		TransformUtils.ResetLocalTransform(transform);
	}

	private void SetParent(GameObject localObject,Vector3 position)
	{
		// Only the local position and rotation are set here; the local scale stays as it was.
		transform.parent = localObject.transform;
		transform.localPosition = position;
		transform.localRotation = Quaternion.identity;
	}

	private IEnumerator KeepOriented()
	{
		var seconds = new WaitForSeconds(60f);
		while (true)
		{
			// The coroutine ends for good once this client gains authority.
			if(hasAuthority)
				yield break;
			if (transform.parent == null)
				yield return seconds;
			SetToIdentity();
			yield return seconds;
		}

		// ReSharper disable once IteratorNeverReturns
	}

	private void SetToIdentity()
	{
		// Small drift is left alone: up to 1 unit of offset and up to 5 degrees of rotation.
		if (Vector3.Distance(transform.localPosition,Vector3.zero) > 1f)
			transform.localPosition = Vector3.zero;
		if(Quaternion.Angle(transform.localRotation,Quaternion.identity) > 5f)
			transform.localRotation = Quaternion.identity;
	}
	#endregion

	#region Events
	#endregion


	#region CoroutineMethods
	#endregion
	#region Addon

	protected override bool ShouldAddBehaviour()
	{
		return GetComponent<MultiTag>()!=null && GetComponent<MultiTag>().Tags.Contains(Tags.SetParentSync);
	}

	protected override void AddBehaviourToGameObject()
	{
		var networkTransform = GetComponent<NetworkTransform>();
		if (ObjectUtil.IsNotNull(networkTransform))
			DestroyImmediate(networkTransform, true);
	}

	protected override void DefaultConfiguration()
	{
		sendRate = 1;
	}
	private NetworkInstanceId lastId = NetworkInstanceId.Invalid;
	#endregion
}
