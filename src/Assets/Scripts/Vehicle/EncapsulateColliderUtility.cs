/*
 * On Awake, builds localBounds in this object's local space around every child BoxCollider and
 * every non-sensor AGX Box, by transforming each box's eight corners.
 */
using AGXUnity.Collide;
using UnityEngine;

public class EncapsulateColliderUtility : MonoBehaviour
{
    public Bounds localBounds;

    /// <summary>
    /// The first corner seeds the bounds so the local origin isn't included. With no boxes,
    /// localBounds keeps its serialized value.
    /// </summary>
    private bool first = true;

    private void Awake()
    {
        foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>())
        {
            Encapsulate(box.transform, box.center, box.size * 0.5f);
        }
        // and the AGX boxes of an AGX machine's frame
        foreach (Box box in GetComponentsInChildren<Box>())
        {
            if (!box.IsSensor)
            {
                Encapsulate(box.transform, Vector3.zero, box.HalfExtents);
            }
        }
    }

    private void Encapsulate(Transform box, Vector3 center, Vector3 half)
    {
        for (int corner = 0; corner < 8; corner++)
        {
            // The three low bits of corner choose each sign: corner 5, binary 101, gives +x, -y,
            // +z.
            Vector3 local = center + new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, (corner & 4) == 0 ? -half.z : half.z);
            // Going through world space carries the box's own rotation and scale into this
            // object's frame.
            Vector3 point = transform.InverseTransformPoint(box.TransformPoint(local));
            if (first)
            {
                localBounds = new Bounds(point, Vector3.zero);
                first = false;
            }
            else
            {
                localBounds.Encapsulate(point);
            }
        }
    }
}
