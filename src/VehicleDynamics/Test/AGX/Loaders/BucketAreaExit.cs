/*
 * Trigger at the bucket's exit. While the bucket manager reports a non-empty bucket, any entering
 * object whose name contains "Particle" has its renderer enabled and is reported to the manager as
 * having left the bucket.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Utils;

public class BuckektAreaExit : MonoBehaviour
{
    [SerializeField]
    private BucketManager bucketManager;

    private void OnTriggerEnter(Collider other)
    {
        if (!bucketManager.IsEmpty())
        {
            GameObject particle = other.gameObject;

            if (particle && particle.name.Contains("Particle"))
            {
                this.ShowParticle(particle);
                bucketManager.ParticleLeftTheBucket();
            }
        }
    }

    private void HideParticle(GameObject goParticle)
    {
        goParticle.GetComponent<Renderer>().enabled = false;
    }

    private void ShowParticle(GameObject goParticle)
    {
        goParticle.GetComponent<Renderer>().enabled = true;
    }
}
