using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>The spawn points of the exercise's scene: the current one, the one of an index, the next one and the nearest to a place.</summary>
    public interface ISpawnPointService
    {
        SpawnPointDescriptor CurrentSpawnPoint { get; }
        SpawnPointDescriptor GetSpawnPointByIndex(int index);

        /// <summary>Makes the next spawn point the current one, and hands it.</summary>
        SpawnPointDescriptor NextSpawnPoint();

        SpawnPointDescriptor NearestSpawnPoint(Transform target);
    }
}
