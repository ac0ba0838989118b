/*
 * Holds the bucket transform and the emptying smoke, emptying stones and ambient particle systems.
 */
using UnityEngine;

public class DumperVPPDescriptor : BaseVehicleDescriptor
{
    public Transform BucketTransform;
    public ParticleSystem fxParticlesEmptiyingSmoke;
    public ParticleSystem fxParticlesEmptiyingStones;
    public ParticleSystem fxParticlesAmbiental;
}
