// Stands in for AGXUnity.Model: deformable terrain and shovels around their agxTerrain natives, and tracks. Without
// contacts, a shovel of the terrain whose edge (its transform) is under the terrain's surface (its transform's height)
// carries the soil that it cut on its way: the depth times its width (its scale's x) times the way it moved, at 1600
// kg/m3; out of the soil it carries none.
namespace AGXUnity.Model
{
    public class DeformableTerrain : ScriptComponent
    {
        agxTerrain.Terrain native;

        public agxTerrain.Terrain Native => native ??= new agxTerrain.Terrain();
        public DeformableTerrainMaterial TerrainMaterial { get; set; }

        public agxTerrain.TerrainProperties GetProperties() => Native.properties;

        readonly System.Collections.Generic.Dictionary<DeformableTerrainShovel, UnityEngine.Vector3> shovels =
            new System.Collections.Generic.Dictionary<DeformableTerrainShovel, UnityEngine.Vector3>();

        public bool Add(DeformableTerrainShovel shovel)
        {
            if (shovel == null || Native.shovels.Contains(shovel.Native)) return false;
            Native.shovels.Add(shovel.Native);
            shovels[shovel] = shovel.transform.position;
            return true;
        }

        void FixedUpdate()
        {
            foreach (var shovel in new System.Collections.Generic.List<DeformableTerrainShovel>(shovels.Keys))
            {
                if (!shovel) continue;
                var edge = shovel.transform.position;
                var way = edge - shovels[shovel];
                shovels[shovel] = edge;
                float depth = transform.position.y - edge.y;
                shovel.Native.soilMass = depth <= 0f ? 0.0 : shovel.Native.soilMass
                    + depth * shovel.transform.lossyScale.x * new UnityEngine.Vector2(way.x, way.z).magnitude * 1600.0;
            }
        }
    }

    public class DeformableTerrainShovel : ScriptComponent
    {
        agxTerrain.Shovel native;
        public agxTerrain.Shovel Native => native ??= new agxTerrain.Shovel();
    }

    public class Track : ScriptComponent
    {
        public void ReInitialize() { }
    }
}
