using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>The deformable terrain's soil particles at one moment: where each is and its radius, as the replay keeps them;
    /// sent compressed, as each particle's small moves since the last correction and, now and then, the corrections
    /// of their whole positions, at the moment timeStamp.</summary>
    public class ParticlesData
    {
        public Vector3[] positions = new Vector3[0];
        public float[] radii = new float[0];

        public TransformDataCompressor.CompressedTransformsData[] transformsData = new TransformDataCompressor.CompressedTransformsData[0];
        public TransformDataCompressor.PositionTransformDataCorrector[] positionCorrector = new TransformDataCompressor.PositionTransformDataCorrector[0];
        public float timeStamp;
    }
}
