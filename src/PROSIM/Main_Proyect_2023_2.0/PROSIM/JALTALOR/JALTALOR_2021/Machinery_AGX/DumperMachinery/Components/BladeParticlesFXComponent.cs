using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// The dust and soil that a blade throws while it moves: the particle systems under the component emit while the
/// blade (the component's own transform unless set) moves faster than minSpeed (m/s), and stop emitting when it stands.
/// In the replay and on the instructor's station the particles follow the recording or the network instead.
/// </summary>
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
