/*
 * ScriptableObject asset, creatable from the asset menu, that holds a terrain-data reference,
 * which the scene service exposes as Prefabs.
 */
using UnityEngine;

namespace TellaDor.Services
{
    [CreateAssetMenu(fileName = "TrainingManagerPrefabs", menuName = "ScriptableObjects/TrainingManagerPrefabs")]
    public class TrainingManagerPrefabs : ScriptableObject
    {
        public TerrainData SmallMoundTerrainData;
    }
}
