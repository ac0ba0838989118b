// Stand-in for Unity's terrain module: terrains and their colliders hold the terrain data asset they are given.
namespace UnityEngine
{
    public class TerrainData : Object { }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;
    }
}
