using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>A pivot type that a pivot serves, with the camera's local position and rotation offsets at it.</summary>
    [System.Serializable]
    public class PivotTypeIsUsed
    {
        public PIVOT_TYPE Type;
        public Vector3 PositionOffset;
        public Vector3 RotationOffset;
    }
}
