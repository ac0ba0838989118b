using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>The assets that the training manager's steps copy for the exercise's items.</summary>
    [CreateAssetMenu(fileName = "TrainingManagerPrefabs", menuName = "ScriptableObjects/TrainingManagerPrefabs")]
    public class TrainingManagerPrefabs : ScriptableObject
    {
        /// <summary>The terrain of a small deformable mound, copied for each mound.</summary>
        public TerrainData SmallMoundTerrainData;
    }
}
