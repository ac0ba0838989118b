using UnityEngine;

/// <summary>
/// The dust and soil that a blade throws while it moves: the particle systems under it emit while the blade moves
/// faster than minSpeed (m/s), and stop emitting when it stands.
/// </summary>
public class BladeParticlesFXComponent : MonoBehaviour
{
    public float minSpeed = 0.2f;

    private ParticleSystem[] particles;
    private Vector3 lastPosition;

    private void Start()
    {
        particles = GetComponentsInChildren<ParticleSystem>(true);
        lastPosition = transform.position;
    }

    private void Update()
    {
        bool moving = Time.deltaTime > 0f && (transform.position - lastPosition).magnitude / Time.deltaTime > minSpeed;
        lastPosition = transform.position;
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
