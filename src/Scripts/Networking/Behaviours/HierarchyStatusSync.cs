/*
 * Mirrors which objects in this object's hierarchy are active. NetStart stores a depth-first list
 * of the root and all descendants and records their current state as the baseline. Each NetUpdate
 * reads activeInHierarchy for every entry and sends it as one byte per flag, either when the state
 * changed or when a send was forced. The server relays these bytes by RPC, and peers without
 * authority call SetActive on each entry by position. A send is forced when the net service
 * reports a fully loaded client, so that client receives the current state even if nothing
 * changed. Every peer must build the list in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using TellaDor.Services;

public class HierarchyStatusSync : NetAuthorityBehaviour {

	private bool[] _lastSentStatus;

	// This will force the server to remember the player the last state.
	private bool _forceSend;

	#region Net methods

	protected override void NetStart() {
		// Clearing the list stops a repeated NetStart from appending a second copy of the
		// hierarchy.
		_hierarchy.Clear();
		CollectHierarchyTransforms(transform, _hierarchy);
		// With the current state as the baseline, the first NetUpdate sends only on a change or a
		// forced send.
		_lastSentStatus = GetCurrentStatus();

		if (ObjectUtil.IsNotNull(netService)) {
			netService.OnServerDetectsFullLoadedClient += ForceSendUpdate;
		}
	}

	protected override void NetUpdate() {
		bool[] status = GetCurrentStatus();
		if (HasStatusChanged(status) || _forceSend) {
			_forceSend = false;
			_lastSentStatus = status;
			CmdSendHierarchyStatus(ObjectToBytes(status));
		}
	}

	protected override void AddBehaviourToGameObject() {}

	protected override void DefaultConfiguration() {
		sendRate = 5;
	}

	protected override bool ShouldAddBehaviour()
	{
		return true;
	}

	public override void OnNetworkDestroy() {
		if (ObjectUtil.IsNotNull(netService)) {
			// Unsubscribes the handler added in NetStart.
			netService.OnServerDetectsFullLoadedClient -= ForceSendUpdate;
		}
	}

	#endregion Net methods

	#region Private methods

	private void CollectHierarchyTransforms(Transform root, List<GameObject> hierarchy) {
		hierarchy.Add(root.gameObject);
		foreach (Transform t in root) {
			CollectHierarchyTransforms(t, hierarchy);
		}
	}

	#endregion Private methods

	#region Command methods

	[Command(channel = 5)]
	private void CmdSendHierarchyStatus(byte[] currentStatus) {
		RpcReceiveHierarchyStatus(currentStatus);
	}

	#endregion Command methods

	#region Rpc methods

	[ClientRpc(channel = 5)]
	private void RpcReceiveHierarchyStatus(byte[] newStatus) {
		if (hasAuthority) {
			return;
		}

		bool[] newStatusArray = (bool[])BytesToObject(newStatus);
		SetHierarchyStatus(newStatusArray);
	}

	#endregion Rpc methods

	#region Listener methods

	private void ForceSendUpdate(NetworkConnection conn) {
		_forceSend = true;
	}

	#endregion Listener methods

	#region Behaviour methods

	private List<GameObject> _hierarchy = new List<GameObject>();

	private bool HasStatusChanged(bool[] currentStatus) {
		// A missing baseline or a different length always counts as a change.
		if ( _lastSentStatus == null || currentStatus.Length != _lastSentStatus.Length ) {
			return true;
		}
		for (int i = 0; i < currentStatus.Length; i++) {
			if (currentStatus[i] != _lastSentStatus[i]) {
				return true;
			}
		}
		return false;
	}

	private bool[] GetCurrentStatus() {
		bool[] status = new bool[_hierarchy.Count];
		for (int i = 0; i < _hierarchy.Count; i++) {
			// activeInHierarchy is false for a child under an inactive parent. The receiver then
			// calls SetActive(false) on that child itself.
			status[i] = _hierarchy[i].activeInHierarchy;
		}
		return status;
	}

	private void SetHierarchyStatus(bool[] cachedStatusList) {
		if (cachedStatusList == null) {
			return;
		}
		// Bounded by both lengths, so extra entries on either side are ignored.
		for (int i = 0; i < _hierarchy.Count && i < cachedStatusList.Length; i++) {
			_hierarchy[i].SetActive(cachedStatusList[i]);
		}
	}

	#endregion Behaviour methods

	#region Special abyss methods

	private byte[] ObjectToBytes(bool[] status) {
		byte[] bytes = new byte[status.Length];
		for (int i = 0; i < status.Length; i++) {
			// For example, [true, false, true] becomes [1, 0, 1].
			bytes[i] = status[i] ? (byte)1 : (byte)0;
		}
		return bytes;
	}

	private bool[] BytesToObject(byte[] bytes) {
		if (bytes == null) {
			// A null payload becomes an empty array, so SetHierarchyStatus changes nothing.
			return new bool[0];
		}
		bool[] status = new bool[bytes.Length];
		for (int i = 0; i < bytes.Length; i++) {
			// Any nonzero byte reads as true.
			status[i] = bytes[i] != 0;
		}
		return status;
	}

	#endregion Special abyss methods
}
