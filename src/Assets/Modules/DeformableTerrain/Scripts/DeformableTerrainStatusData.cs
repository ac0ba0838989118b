/*
 * Carries terrain vertex data as compressed ints; the array stays null until assigned.
 */
namespace TellaDor.Services
{
    public class DeformableTerrainStatusData
    {
        public int[] VertexesCompressed { get; set; }
    }
}
