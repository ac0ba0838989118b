/*
 * Position and rotation offsets that a pivot applies for one pivot type.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    [System.Serializable]
    public class PivotTypeIsUsed
    {
        public PIVOT_TYPE Type;
        public Vector3 PositionOffset;
        public Vector3 RotationOffset;
    }
}
