/*
 * Turns the child particle systems' emission on while the blade moves faster than minSpeed and off
 * while it stays under it, checked on each physics step. Speed is the distance the blade moved
 * since the previous step divided by the fixed step length.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

public class BladeParticlesFXComponent : MonoBehaviour
{
    public float minSpeed = 0.2f;
    public Transform blade;

    [InjectOptional] private ISimulatorModes simMode;

    private ParticleSystem[] particles;
    private Vector3 lastPosition;

    private void Start()
    {
        particles = GetComponentsInChildren<ParticleSystem>(true);
        if (blade == null)
        {
            blade = transform;
        }
        lastPosition = blade.position;
    }

    // On the physics' step, which moves the blade
    private void FixedUpdate()
    {
        if (simMode != null && (simMode.IsReplayMode() || simMode.IsInstructorMode()))
        {
            return;
        }

        // Example: with fixedDeltaTime 0.02 and a move of 0.005 units, speed is 0.25, above the
        // default 0.2, so emission turns on.
        bool moving = Time.fixedDeltaTime > 0f && (blade.position - lastPosition).magnitude / Time.fixedDeltaTime > minSpeed;
        lastPosition = blade.position;
        foreach (ParticleSystem particle in particles)
        {
            ParticleSystem.EmissionModule emission = particle.emission;
            emission.enabled = moving;
            if (moving && !particle.isPlaying)
            {
                particle.Play();
            }
        }
    }
}
