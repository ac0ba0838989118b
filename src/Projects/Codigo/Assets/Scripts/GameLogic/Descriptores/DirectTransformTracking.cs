/*
 * Copies the target's world position and rotation in every LateUpdate, and does nothing while
 * target is unset.
 */
using UnityEngine;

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
