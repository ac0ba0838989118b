// Stands in for AGXUnity.Model: deformable terrain and shovels around their agxTerrain natives, and tracks.
namespace AGXUnity.Model
{
    public class DeformableTerrain : ScriptComponent
    {
        agxTerrain.Terrain native;

        public agxTerrain.Terrain Native => native ??= new agxTerrain.Terrain();
        public DeformableTerrainMaterial TerrainMaterial { get; set; }

        public agxTerrain.TerrainProperties GetProperties() => Native.properties;

        public bool Add(DeformableTerrainShovel shovel)
        {
            if (shovel == null || Native.shovels.Contains(shovel.Native)) return false;
            Native.shovels.Add(shovel.Native);
            return true;
        }
    }

    public class DeformableTerrainShovel : ScriptComponent
    {
        agxTerrain.Shovel native;
        public agxTerrain.Shovel Native => native ??= new agxTerrain.Shovel();
    }

    public class Track : ScriptComponent
    {
        /// <summary>Rebuilds the track's nodes in AGX; nodes are not modelled here, so there is nothing to rebuild.</summary>
        public void ReInitialize() { }
    }
}
