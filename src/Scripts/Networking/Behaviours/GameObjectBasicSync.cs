/*
 * Configures the object's NetworkIdentity so it is not server-only and the local player holds
 * authority. The behaviour is always added, and it destroys itself once this is done.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GameObjectBasicSync : NetAuthorityBehaviour {

	protected override bool ShouldAddBehaviour() {
		return true;
	}

	protected override void AddBehaviourToGameObject() {

	}

	protected override void DefaultConfiguration() {
		IdentityDefaultConfiguration();
		// Transform will never be synchronized
		DestroyImmediate(this, true);
	}

	#region Preset methods

	private void IdentityDefaultConfiguration() {
		NetworkIdentity identity = GetComponent<NetworkIdentity>();
		// Both flags are set before the component is destroyed on the next line.
		identity.serverOnly = false;
		identity.localPlayerAuthority = true;
	}

	#endregion Preset methods

}
