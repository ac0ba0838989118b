/*
 * Hands out spawn point descriptors: the current one, one by index, the next one, or the one
 * nearest a given transform.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface ISpawnPointService
    {
        SpawnPointDescriptor CurrentSpawnPoint { get; }
        SpawnPointDescriptor GetSpawnPointByIndex(int index);

        SpawnPointDescriptor NextSpawnPoint();

        SpawnPointDescriptor NearestSpawnPoint(Transform target);
    }
}
