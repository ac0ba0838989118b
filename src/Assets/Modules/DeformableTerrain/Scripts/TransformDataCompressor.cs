using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// The compressed forms of the particles' transforms: a particle's move since its last whole position, its rotation
    /// and its scale each in a byte an axis; and the correction that gives a particle its whole position again.
    /// </summary>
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
