// Stand-in for the TextureArrayInspector package: of its helpers the project calls only the Euler-angles conversion.
using UnityEngine;

namespace TextureArrayInspector
{
    public static class Extensions
    {
        public static Quaternion EulerToQuat(this Vector3 euler) => Quaternion.Euler(euler);
    }
}
