/*
 * Mirrors the sand cargo Animator's "Cargo" state on layer 0 to other clients. NetStart caches the
 * Animator. Each NetUpdate, while layer 0 is in that state, sends its short name hash and
 * normalized time by command. The RPC, on clients without authority, plays that state at that
 * time.
 */
using UnityEngine;
using UnityEngine.Networking;

public class TrafficVehiclesSandCargoAnimationSync : NetAuthorityBehaviour {
	private Animator _animator;
	
	#region Virtual
	
	protected override bool ShouldAddBehaviour() {
		return GetComponent<Animator>().IsNotNull();
	}

	protected override void AddBehaviourToGameObject() {
	}

	protected override void DefaultConfiguration() {
		this.sendRate = 8;
	}
	
	[Command(channel = 5)]
	protected virtual void CmdBroadcastSetSandAnimator(int layer, int stateNameHash, float normalizedTime) {
		RpcSetSandAnimator(layer, stateNameHash, normalizedTime);
	}


	[ClientRpc(channel = 5)]
	protected virtual void RpcSetSandAnimator(int layer, int stateNameHash, float normalizedTime) {
		if (hasAuthority) {
			return;
		}

		SetLocalAnimator(layer, stateNameHash, normalizedTime);
	}

	protected override void NetUpdate() {
		// Nothing is sent while layer 0 is in any other state, so receivers keep their last frozen
		// pose.
		if (this._animator.GetCurrentAnimatorStateInfo(0).IsName("Cargo")) {
			AnimatorStateInfo stateInfo = this._animator.GetCurrentAnimatorStateInfo(0);
			
			CmdBroadcastSetSandAnimator(0, stateInfo.shortNameHash, stateInfo.normalizedTime);
		}
	}

	protected override void NetStart() {
		this._animator = GetComponent<Animator>();
	}
	
	protected virtual void SetLocalAnimator(int layer, int stateNameHash, float normalizedTime) {
		this._animator.logWarnings = false;
		// Speed zero stops local playback, so the pose changes only when a new update arrives.
		this._animator.speed       = 0;

		this._animator.Play(stateNameHash, layer, normalizedTime);
	}

	#endregion
}
