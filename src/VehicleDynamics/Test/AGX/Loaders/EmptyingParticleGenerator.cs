using UnityEngine;

/// <summary>
/// Lets a bucket's load out at its place (the bucket's lip) as particles of material: each particle starts hidden, as
/// the material inside the bucket is, falls from there and is gone after its lifetime; the bucket's exit trigger
/// (BuckektAreaExit) shows it and takes it off the bucket's load as it passes.
/// </summary>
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
        particle.AddComponent<MeshRenderer>().enabled = false;
        particle.AddComponent<BoxCollider>().size = particleSize;
        particle.AddComponent<Rigidbody>();
        Destroy(particle, particleLifetime);
    }
}
