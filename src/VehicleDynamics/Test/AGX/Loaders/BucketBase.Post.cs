/*
 * Emits one emptying particle per call while the bucket holds load and is tilted past slideAngle.
 */
using UnityEngine;

public partial class BucketBase
{
    [Tooltip("Tilt of the floor from level (degrees) past which the load slides out")]
    [SerializeField]
    private float slideAngle = 45f;

    [SerializeField]
    private EmptyingParticleGenerator emptyingParticleGenerator;

    private void Post()
    {
        if (bucketManager == null || emptyingParticleGenerator == null || bucketManager.IsEmpty())
            return;
        // Vector3.Angle gives the angle in degrees, from 0 to 180, between the bucket's up and
        // world up.
        if (Vector3.Angle(transform.up, Vector3.up) > slideAngle)
            emptyingParticleGenerator.Generate();
    }
}
