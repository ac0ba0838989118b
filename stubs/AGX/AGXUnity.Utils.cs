// Stands in for AGXUnity.Utils: Unity (left-handed) to AGX (right-handed, x mirrored) vector conversions and float comparisons.
using UnityEngine;

namespace AGXUnity.Utils
{
    public static class Math
    {
        public static bool EqualsZero(this float value, float epsilon = 1e-6f) => Mathf.Abs(value) < epsilon;
    }

    public static class Extensions
    {
        public static agx.Vec3 ToHandedVec3(this Vector3 v) => new agx.Vec3(-v.x, v.y, v.z);
        public static agx.Vec3 ToVec3(this Vector3 v) => new agx.Vec3(v.x, v.y, v.z);
        public static Vector3 ToHandedVector3(this agx.Vec3 v) => new Vector3(-(float)v.x, (float)v.y, (float)v.z);
        public static agx.Quat ToHandedQuat(this Quaternion q) => new agx.Quat(-q.x, q.y, q.z, -q.w);
        public static Quaternion ToHandedQuaternion(this agx.Quat q) => new Quaternion(-(float)q.x, (float)q.y, (float)q.z, -(float)q.w);
    }
}
