namespace TellaDor.Services
{
    /// <summary>The status of a deformable terrain's zone as the network sends it: its heights, compressed.</summary>
    public class DeformableTerrainStatusData
    {
        public int[] VertexesCompressed { get; set; }
    }
}
