using UnityEngine;

/// <summary>Keeps this transform on its target: each frame it takes the target's position and rotation (a trailer's back hitch or bellows following the front vehicle's).</summary>
public class DirectTransformTracking : MonoBehaviour
{
    public Transform target;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.SetPositionAndRotation(target.position, target.rotation);
    }
}
