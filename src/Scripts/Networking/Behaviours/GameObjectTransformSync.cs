/*
 * Adds a NetworkTransform and configures it to sync the full transform. The behaviour is always
 * added, and it destroys itself after configuration.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GameObjectTransformSync : NetAuthorityBehaviour {

	protected override bool ShouldAddBehaviour() {
		return true;
	}

	protected override void AddBehaviourToGameObject() {
		gameObject.AddComponent<NetworkTransform>();
	}

	protected override void DefaultConfiguration() {
		TransformDefaultConfiguration();
		DestroyImmediate(this, true);
	}

	#region Preset methods

	private void TransformDefaultConfiguration() {
		NetworkTransform netTransform = GetComponent<NetworkTransform>();
		netTransform.transformSyncMode = NetworkTransform.TransformSyncMode.SyncTransform;
		// An interval of 0.03 seconds gives about 33 sends per second.
		netTransform.sendInterval = 0.03f;
	}

	#endregion Preset methods

}
