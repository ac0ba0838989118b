/*
 * Keeps an object's parent in step across clients by sending the parent's network id, or Invalid
 * when there is no parent. Each NetUpdate sends the current id and then records any parent change.
 * The server relays it, and peers without authority look up the local object with that id and
 * parent to it. While the object is parented, the receiving peer disables its NetworkTransform,
 * and the sender does the same when keepOn is false. The behaviour is added only where a
 * NetworkTransform in SyncTransform mode exists.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HierachySync : NetAuthorityBehaviour {

	public bool keepOn = true; // false for moving objects (train)

	[SerializeField]
	private NetworkTransform netTransform;

	private NetworkInstanceId lastId = NetworkInstanceId.Invalid;
	private Transform prevParent;

	#region Net methods

	protected override void NetStart() {
		prevParent = null;
	}

	protected override void NetUpdate() {

		// The id is sent on every update, not only on a change, and before the check below. A new
		// parent therefore reaches peers on the following NetUpdate.
		SendLastId();

		Transform parent = transform.parent;

		if (parent == prevParent) {
			return;
		}

		prevParent = parent;

		if (ObjectUtil.IsNull(prevParent)) {
			lastId = NetworkInstanceId.Invalid;
			return;
		}

		// A parent that is not a runtime network object leaves lastId unchanged.
		if (NetGameObjectUtils.IsRuntimeNetObject(prevParent.gameObject)) {
			lastId = prevParent.GetComponent<NetworkIdentity>().netId;
		}
	}

	private void SendLastId() {
		CmdSendParent(lastId);
		// NetworkTransform stays on when the object is unparented, or while parented if keepOn is
		// true.
		netTransform.enabled = (lastId == NetworkInstanceId.Invalid || keepOn);
	}

	#endregion Net methods

	#region CMD methods

	[Command(channel = 5)]
	private void CmdSendParent(NetworkInstanceId id) {
		RpcReceiveParent(id);
	}

	#endregion CMD methods

	#region RPC methods

	[ClientRpc(channel = 5)]
	private void RpcReceiveParent(NetworkInstanceId id) {
		if (hasAuthority) {
			return;
		}

		SetParentship(id);
	}

	#endregion RPC methods

	#region Private methods

	private void SetParentship(NetworkInstanceId id) {

		// Repeated ids are ignored; since the id is resent every update, most arrivals are
		// repeats.
		if (id == lastId) {
			return;
		}
		NetworkInstanceId previousId = lastId;
		lastId = id;

		if (lastId == NetworkInstanceId.Invalid) {
			transform.parent = null;
			netTransform.enabled = true;
			return;
		}

		GameObject parent = ClientScene.FindLocalObject(lastId);
		// The previous id is restored so the next arrival of the same id passes the check above
		// and retries the lookup. If lastId kept the new id, that later arrival would return early
		// and the object would never be parented.
		if (parent == null) {
			lastId = previousId;
			return;
		}
		transform.parent = parent.transform;
		netTransform.enabled = false;
		
		// Only rotation is reset to the parent's; the position is left as it is.
		transform.localRotation = Quaternion.identity;
	}

	protected override bool ShouldAddBehaviour() {
		NetworkTransform netTransform = GetComponent<NetworkTransform>();
		return ObjectUtil.IsNotNull(netTransform) && netTransform.transformSyncMode == NetworkTransform.TransformSyncMode.SyncTransform;
	}

	protected override void AddBehaviourToGameObject() {
		netTransform = GetComponent<NetworkTransform>();
	}

	protected override void DefaultConfiguration() {
		sendRate = 1;
	}

	#endregion Private methods

}
