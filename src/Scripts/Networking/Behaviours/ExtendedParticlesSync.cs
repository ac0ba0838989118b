/*
 * Mirrors the state of several chained particle systems from the authoritative copy to the other
 * clients. Each NetUpdate sends every listed system's emission flag, playing state and shape
 * position and scale through a server command. The server relays them in a client RPC, and peers
 * without authority apply them by array index. The behaviour is only added where a
 * BladeParticlesFXComponent exists, and it removes any ParticlesSync on the same object.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ExtendedParticlesSync : NetAuthorityBehaviour {

	/* A particle can be chained. For example, fire can release bursts of sparks. */

	public ParticleSystem[] particles;
	
	protected override void NetUpdate() {
		if (particles == null || particles.Length == 0) {
			return;
		}

		// The index i is the only identity sent, so every peer's particles array must list the
		// same systems in the same order.
		for (int i = 0; i < particles.Length; i++) {
			ParticleSystem ps = particles[i];
			CmdBroadcastParticle(i, ps.emission.enabled, ps.isPlaying, ps.shape.position, ps.shape.scale);
		}
	}

	/* COMMANDS */


	[Command(channel = 5)]
	private void CmdBroadcastParticle(int particleIndex, bool emissionEnabled, bool isPlaying, Vector3 shapePosition, Vector3 shapeScale) {
		RpcSetParticle(particleIndex, emissionEnabled, isPlaying, shapePosition, shapeScale);
	}

	/* RPCS */

	[ClientRpc(channel = 5)]
	private void RpcSetParticle(int particleIndex, bool emissionEnabled, bool isPlaying, Vector3 shapePosition, Vector3 shapeScale) {
		// The RPC also reaches the sending owner, whose particles already hold this state, so it
		// ignores its own echo.
		if (hasAuthority) {
			return;
		}

		// Drops indices outside this peer's array, for example index 3 when only entries 0 to 2
		// exist.
		if (particles == null || particleIndex < 0 || particleIndex >= particles.Length) {
			return;
		}

		ParticleSystem.MainModule psMain = particles[particleIndex].main;
		// Unity's module structs write through to their particle system, so assigning their
		// properties changes the live system.
		ParticleSystem.EmissionModule psEmission = particles[particleIndex].emission;
		psEmission.enabled = emissionEnabled;
		ParticleSystem.ShapeModule psShape = particles[particleIndex].shape;
		psShape.position = shapePosition;
		psShape.scale = shapeScale;

		// Play or Stop is called only when the local playing state differs from the received one.
		if (isPlaying) {
			if (!particles[particleIndex].isPlaying) {
				particles[particleIndex].Play();
			}
		} else {
			if (particles[particleIndex].isPlaying) {
				particles[particleIndex].Stop();
			}
		}
	}

	/* HELPERS */
	
	protected override bool ShouldAddBehaviour() {
		return ObjectUtil.IsNotNull(GetComponent<BladeParticlesFXComponent>());
	}

	protected override void AddBehaviourToGameObject() {
		ParticlesSync particlesSync = GetComponent<ParticlesSync>();
		if (particlesSync != null) {
			// The true argument lets DestroyImmediate also remove the component from an asset.
			DestroyImmediate(particlesSync, true);
		}
	}

	protected override void DefaultConfiguration() {
		sendRate = 3;
	}

}
