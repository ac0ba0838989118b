/*
 * Overheating effects for a vehicle. The base event network-creates the descriptor's smoke prefab
 * on its first fire, attaches it to the vehicle at descriptor.smokePosition, and plays its first
 * particle system; later fires replay the cached system. The flames subclass fires during Init,
 * places the prefab under descriptor.pivot, and stops all of its child systems on spawn. It plays
 * them all on later fires. Init must be called before firing.
 */
using MojoSharp.SmartObjects;
using TellaDor.Services;
using UnityEngine;

public class OverHeatingEvent
{
    //Data
    protected OverHeatSmokeDescriptor descriptor = null;
    protected GameObject smokeParticlesGO = null;
    ParticleSystem smokeParticles = null;
    Transform vehicleT = null;
    protected IGameObjectCreationService _gameObjectCreationService;

    public OverHeatingEvent()
    {
    }

    public virtual void Init(OverHeatSmokeDescriptor d, Transform vehicleTransform, IGameObjectCreationService gameObjectCreationService)
    {
        descriptor = d;
        vehicleT = vehicleTransform;
        _gameObjectCreationService = gameObjectCreationService;
    }

    /// <summary>
    /// Does nothing until Init has supplied a descriptor. While the spawn callback is still
    /// pending, smokeParticlesGO stays null, so a second call issues another NetCreate.
    /// </summary>
    public virtual void FireSmokeEvent()
    {
        if (descriptor.IsNull())
        {
            return;
        }

        if (smokeParticlesGO.IsNull())
        {
            _gameObjectCreationService.NetCreate(descriptor.smokePrefab, OnNetSpawn);
        }
        else
        {
            LaunchParticles();
        }
    }

    public virtual void OnNetSpawn(GameObject gameObject)
    {
        smokeParticlesGO = gameObject;
        smokeParticlesGO.transform.parent = vehicleT;
        smokeParticlesGO.transform.localPosition = descriptor.smokePosition;
        // Only the first ParticleSystem found in the children is driven.
        smokeParticles = smokeParticlesGO.GetComponentInChildren<ParticleSystem>();
        LaunchParticles();
    }

    public virtual void LaunchParticles()
    {
        var em = smokeParticles.emission;
        em.enabled = true;
        // With its default arguments, Simulate(0) restarts the system at time zero before Play.
        smokeParticles.Simulate(0.0f);
        smokeParticles.Play();
    }

    /// <summary>
    /// Does nothing until the spawn callback has found a particle system.
    /// </summary>
    public virtual void StopSmokeEvent()
    {
        if (smokeParticles.IsNull())
        {
            return;
        }

        if (descriptor.IsNull())
        {
            return;
        }

        smokeParticles.Stop();
        var em = smokeParticles.emission;
        em.enabled = false;
    }
}

public class OverheatingWithFlamesEvent : OverHeatingEvent
{
    private ParticleSystem[] _particles;

    /// <summary>
    /// Requests the spawn at initialization time.
    /// </summary>
    public override void Init(OverHeatSmokeDescriptor d, Transform vehicleTransform, IGameObjectCreationService gameObjectCreationService)
    {
        base.Init(d, vehicleTransform, gameObjectCreationService);
        FireSmokeEvent();
    }

    public override void FireSmokeEvent()
    {
        if (descriptor.IsNull())
        {
            return;
        }

        if (smokeParticlesGO.IsNull())
        {
            _gameObjectCreationService.NetCreate(descriptor.smokePrefab, OnNetSpawn);
        }
        else
        {
            LaunchParticles();
        }
    }

    /// <summary>
    /// Unlike the base version, this stops every system and does not launch them. The fire from
    /// Init therefore only creates the object, and particles play on a later FireSmokeEvent.
    /// </summary>
    public override void OnNetSpawn(GameObject gameObject)
    {
        smokeParticlesGO = gameObject;
        smokeParticlesGO.transform.SetParent(descriptor.pivot);
        smokeParticlesGO.transform.ResetLocalTransform();
        smokeParticlesGO.SetActive(true);
        _particles = smokeParticlesGO.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem system in _particles)
        {
            system.Stop();
        }
    }

    /// <summary>
    /// This is only reached after a spawn, because _particles is set in the same callback as
    /// smokeParticlesGO.
    /// </summary>
    public override void LaunchParticles()
    {
        foreach (ParticleSystem system in _particles)
        {
            system.Play();
        }
    }

    public override void StopSmokeEvent()
    {
        // Also skips when the spawn callback has not arrived yet.
        if (descriptor.IsNull() || _particles == null)
        {
            return;
        }

        foreach (ParticleSystem system in _particles)
        {
            system.Stop();
        }
    }
}
