/*
 * Bundles one particle snapshot: positions, radii, compressed and corrective transform records,
 * and a time stamp. Each array starts empty rather than null, so a fresh instance can be iterated
 * directly.
 */
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    public class ParticlesData
    {
        public Vector3[] positions = new Vector3[0];
        public float[] radii = new float[0];

        public TransformDataCompressor.CompressedTransformsData[] transformsData = new TransformDataCompressor.CompressedTransformsData[0];
        public TransformDataCompressor.PositionTransformDataCorrector[] positionCorrector = new TransformDataCompressor.PositionTransformDataCorrector[0];
        public float timeStamp;
    }
}
