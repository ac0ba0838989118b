/*
 * Creates a throwaway physics particle at the generator's position. The particle is an invisible
 * rigidbody with a box collider, named with a running count, and destroyed after particleLifetime
 * seconds.
 */
using UnityEngine;

public class EmptyingParticleGenerator : MonoBehaviour
{
    [Tooltip("Seconds a particle lasts once out of the bucket")]
    [SerializeField]
    private float particleLifetime = 2f;
    [SerializeField]
    private Vector3 particleSize = new Vector3(0.2f, 0.2f, 0.2f);

    private int generated;

    public void Generate()
    {
        var particle = new GameObject("Particle" + generated++);
        particle.transform.position = transform.position;
        // Disabling the renderer means the particle only takes part in physics.
        particle.AddComponent<MeshRenderer>().enabled = false;
        particle.AddComponent<BoxCollider>().size = particleSize;
        particle.AddComponent<Rigidbody>();
        Destroy(particle, particleLifetime);
    }
}
