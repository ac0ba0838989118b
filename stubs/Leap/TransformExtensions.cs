// Stand-in for the Leap Motion SDK's Unity helpers: the Transform extensions that the project calls.
namespace Leap.Unity
{
    public static class TransformExtensions
    {
        public static UnityEngine.Quaternion TransformRotation(this UnityEngine.Transform transform, UnityEngine.Quaternion rotation) => transform.rotation * rotation;

        public static void SetLocalZ(this UnityEngine.Transform transform, float z)
        {
            var position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }
    }
}
