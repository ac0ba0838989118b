using UnityEngine;

public class EncapsulateColliderUtility : MonoBehaviour
{
    public Bounds localBounds;

    private void Awake()
    {
        bool first = true;
        foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>())
        {
            Vector3 half = box.size * 0.5f;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = box.center + new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, (corner & 4) == 0 ? -half.z : half.z);
                Vector3 point = transform.InverseTransformPoint(box.transform.TransformPoint(local));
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
}
