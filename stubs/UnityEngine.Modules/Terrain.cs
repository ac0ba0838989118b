// Stand-in for Unity's terrain module: terrains and their colliders hold the terrain data asset they are given; a terrain has no heightmap, so its surface is flat at its position.
namespace UnityEngine
{
    public class TerrainData : Object
    {
        public Vector3 heightmapScale = Vector3.one;
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public Vector3 GetPosition() => transform.position;
        /// <summary>
        /// Always 0 here; Unity samples the terrain's heightmap.
        /// </summary>
        public float SampleHeight(Vector3 worldPosition) => 0f;
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;
    }
}
