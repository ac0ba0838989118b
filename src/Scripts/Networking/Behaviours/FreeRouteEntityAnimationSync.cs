/*
 * Relays an entity's Animator enabled flag and its "Speed" float from the authoritative copy to
 * other clients. The descriptor is stored during configuration, and NetStart copies its Animator.
 * Each NetUpdate sends both values through a server command to a client RPC. Peers without
 * authority apply them in the virtual setLocalAnimator.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FreeRouteEntityAnimationSync : NetAuthorityBehaviour {

	private bool entityVisible;

	[SerializeField]
	private FreeRouteEntityAnimationDescriptor _descriptor;

	[HideInInspector]
	public Animator _animator;

	#region Configuration methods

	protected override void AddBehaviourToGameObject() {
		_descriptor = GetComponent<FreeRouteEntityAnimationDescriptor>();
	}

	protected override void DefaultConfiguration() {
		sendRate = 10;
	}

	protected override bool ShouldAddBehaviour() {
		return ObjectUtil.IsNotNull(GetComponent<FreeRouteEntityAnimationDescriptor>());
	}

	#endregion Configuration methods

	#region Net update methods

	protected override void NetStart() {
		// NetStart must run before NetUpdate, because getIsCurrentlyMoving reads _animator with no
		// null check.
		_animator = _descriptor._animator;
	}

	protected override void NetUpdate() {
		updateStatus();
	}

	private void updateStatus() {
		CmdSendIsMoving(getIsCurrentlyMoving(), getCurrentSpeed());
	}

	private bool getIsCurrentlyMoving() {
		return _animator.enabled;
	}

	private float getCurrentSpeed() {
		// If the animator is missing, an error is logged and the speed is sent as 0.
		if (ObjectUtil.IsNull(_descriptor._animator)) {
			Debug.LogError("animator null");
			return 0f;
		}
		return _animator.GetFloat("Speed");
	}

	protected virtual void setLocalAnimator(bool enabledValue, float animValue) {
		if (ObjectUtil.IsNull(_animator)) {
			return;
		}
		// Silences Animator warnings on the receiving peers before the values are applied.
		_animator.logWarnings = false;
		_animator.enabled = enabledValue;
		_animator.SetFloat("Speed", animValue);
	}

	#endregion Net update methods

	#region CMD Methods

	[Command(channel = 5)]
	private void CmdSendIsMoving(bool value, float speed) {
		RpcReceiveIsmoving(value, speed);
	}

	#endregion CMD Methods

	#region RPC Methods

	[ClientRpc(channel = 5)]
	private void RpcReceiveIsmoving(bool value, float speed) {
		// The owner skips its own echoed values.
		if (hasAuthority) {
			return;
		}

		setLocalAnimator(value, speed);
	}

	#endregion RPC Methods

}
