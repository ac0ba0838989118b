/*
 * Sends the scale recorded on the server to other clients each time the network service reports a
 * fully loaded client. NetStart subscribes to that event and, on the server, stores the current
 * local scale. The handler only raises a flag, and the next NetUpdate sends the stored value by
 * command. The resulting RPC applies it on clients without authority, and OnNetworkDestroy
 * unsubscribes.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

public class ScaleSync : NetAuthorityBehaviour {
	[Inject] private INetworkService networkService;
	
	/// <summary>
	/// Stays zero where isServer is false, because only the server copies the local scale in
	/// NetStart.
	/// </summary>
	private Vector3 initialScale = Vector3.zero;
	private bool    _forceSend;
	
	protected override void NetStart() {
		if (networkService.IsNotNull()) { networkService.OnServerDetectsFullLoadedClient += OnServerLoadedClient; }
		
		if (isServer) {
			initialScale = transform.localScale;
		}
	}
	
	protected override void NetUpdate() {
		if (_forceSend) {
			// The flag is cleared before sending, so each loaded-client event produces one send.
			_forceSend = false;
			CmdSend(initialScale);
		}
	}

	private void OnServerLoadedClient(NetworkConnection conn) {
		_forceSend = true;
	}

	[Command(channel = 2)]
	void CmdSend(Vector3 scale) {
		RpcUpdate(scale);
	}
	
	[ClientRpc(channel = 2)]
	void RpcUpdate(Vector3 scale) {
		if (hasAuthority) {
			return;
		}

		transform.localScale = scale;
	}
	
	#region Virtual

	protected override bool ShouldAddBehaviour() {
		return GetComponent<MultiTag>().IsNotNull() && GetComponent<MultiTag>().Tags.Contains(Tags.ScaleSync);
	}
	
	protected override void AddBehaviourToGameObject() {}

	protected override void DefaultConfiguration() {
		this.sendRate = 1;
	}

	public override void OnNetworkDestroy() {
		if (networkService.IsNotNull()) { networkService.OnServerDetectsFullLoadedClient -= OnServerLoadedClient; }
	}

	#endregion
}
