/*
 * Slides this object along its local Z axis in step with the rotation of the linked bucket, each
 * frame after the bucket has moved.
 */
using Leap.Unity;
using UnityEngine;

namespace Assets.tellador.CommonTools.Utils.Bucket
{
    public class OpenBucketPiston : MonoBehaviour
    {
        public Transform bucket;

        [SerializeField] public float speedMultiplayer = 3;

        void OnEnable()
        {
            // With no bucket, the component switches itself off, so LateUpdate never touches a
            // null reference.
            enabled = bucket == null ? false : true;
        }

        void LateUpdate()
        {
            // Uses the quaternion's x component, not an angle; with a multiplier of 3, |x| =
            // 0.1175 gives 0.25 × 3 = 0.75, and from |x| ≈ 0.157 on the result clamps to 1.
            transform.SetLocalZ(Mathf.Clamp01(Mathf.InverseLerp(0, 0.47f, Mathf.Clamp01(Mathf.Abs(bucket.transform.localRotation.x))) * speedMultiplayer));
        }
    }
}
