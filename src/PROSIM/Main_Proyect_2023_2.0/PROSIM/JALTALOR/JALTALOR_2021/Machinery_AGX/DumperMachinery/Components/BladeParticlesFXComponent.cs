using UnityEngine;

/// <summary>
/// The dust and soil that a blade throws while it moves: the particle systems under the component emit while the
/// blade (the component's own transform unless set) moves faster than minSpeed (m/s), and stop emitting when it stands.
/// </summary>
public class BladeParticlesFXComponent : MonoBehaviour
{
    public float minSpeed = 0.2f;
    public Transform blade;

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

    private void Update()
    {
        bool moving = Time.deltaTime > 0f && (blade.position - lastPosition).magnitude / Time.deltaTime > minSpeed;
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
