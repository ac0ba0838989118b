using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>The deformable terrain's soil particles at one moment: where each is and its radius, as the replay keeps them.</summary>
    public class ParticlesData
    {
        public Vector3[] positions = new Vector3[0];
        public float[] radii = new float[0];
    }
}
