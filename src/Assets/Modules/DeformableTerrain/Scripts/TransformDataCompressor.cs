/*
 * Defines packed records for particle transforms. CompressedTransformsData carries position only
 * as a byte delta, whereas PositionTransformDataCorrector carries a full Vector3 position. Both
 * share a short Id plus byte rotation and scale.
 */
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    public static class TransformDataCompressor
    {
        public struct ByteVector3
        {
            public byte x;
            public byte y;
            public byte z;
        }

        public struct CompressedTransformsData
        {
            public short Id;
            public ByteVector3 deltaPosition;
            public ByteVector3 rotation;
            public byte scale;
        }

        public struct PositionTransformDataCorrector
        {
            public short Id;
            public Vector3 position;
            public ByteVector3 rotation;
            public byte scale;
        }
    }
}
