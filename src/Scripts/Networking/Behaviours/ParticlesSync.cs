/*
 * Mirrors particle emission and play state from the copy of an object that has authority to the
 * other copies. On the authority, NetUpdate sends each system's state by index through a Command
 * to the server, which relays it to all clients by ClientRpc, and non-authority clients apply it.
 * The particles array is filled when the behaviour is added, so the indices match only if every
 * copy has the same child systems in the same order.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ParticlesSync : NetAuthorityBehaviour
{
    public ParticleSystem[] particles;

    protected override void NetUpdate()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            // One Command per particle system per send: with sendRate 3 and four systems, that is
            // twelve messages a second.
            CmdBroadcastParticle(i, particles[i].emission.enabled, particles[i].isPlaying);
        }
    }

    [Command(channel = 5)]
    private void CmdBroadcastParticle(int particleIndex, bool emissionEnabled, bool isPlaying)
    {
        RpcSetParticle(particleIndex, emissionEnabled, isPlaying);
    }

    [ClientRpc(channel = 5)]
    private void RpcSetParticle(int particleIndex, bool emissionEnabled, bool isPlaying)
    {
        // The sender ignores its own echo, and an index outside this copy's array is dropped.
        if (hasAuthority || particleIndex < 0 || particleIndex >= particles.Length)
        {
            return;
        }

        ParticleSystem.EmissionModule emission = particles[particleIndex].emission;
        emission.enabled = emissionEnabled;
        // Unlike emission, play state is driven both ways here, so a system stopped on the
        // authority is stopped on the other copies too.
        if (isPlaying && !particles[particleIndex].isPlaying)
        {
            particles[particleIndex].Play();
        }
        else if (!isPlaying && particles[particleIndex].isPlaying)
        {
            particles[particleIndex].Stop();
        }
    }

    protected override bool ShouldAddBehaviour()
    {
        // Includes inactive children, the same set AddBehaviourToGameObject stores, so a behaviour
        // is added only if it would have something to sync.
        return GetComponentsInChildren<ParticleSystem>(true).Length > 0;
    }

    protected override void AddBehaviourToGameObject()
    {
        particles = GetComponentsInChildren<ParticleSystem>(true);
    }

    protected override void DefaultConfiguration()
    {
        sendRate = 3;
    }
}
