/*
 * In every LateUpdate, sets this object's rotation exactly halfway between two targets' rotations
 * by spherical interpolation. It skips the update if either target is missing.
 */
using UnityEngine;

public class InterpolatedRotationTracking : MonoBehaviour
{
    public Transform target1;
    public Transform target2;

    private void LateUpdate()
    {
        if (target1 == null || target2 == null)
        {
            return;
        }

        transform.rotation = Quaternion.Slerp(target1.rotation, target2.rotation, 0.5f);
    }
}
