/*
 * Gives spawn points from the scene. They are found once with FindObjectsOfType on first use and
 * cached, and the current index starts at 0.
 */
using System.Linq;
using UnityEngine;

namespace TellaDor.Services
{
    public class SpawnPointService : ISpawnPointService
    {
        private SpawnPointDescriptor[] spawnPoints;
        private int currentIndex;

        private SpawnPointDescriptor[] SpawnPoints => spawnPoints ??= Object.FindObjectsOfType<SpawnPointDescriptor>();

        public SpawnPointDescriptor CurrentSpawnPoint => GetSpawnPointByIndex(currentIndex);

        public SpawnPointDescriptor GetSpawnPointByIndex(int index)
        {
            return index >= 0 && index < SpawnPoints.Length ? SpawnPoints[index] : null;
        }

        public SpawnPointDescriptor NextSpawnPoint()
        {
            if (SpawnPoints.Length > 0)
            {
                // Wraps around. Example: with 3 points, index 2 goes to 0. With no points, the
                // index stays and the result is null.
                currentIndex = (currentIndex + 1) % SpawnPoints.Length;
            }

            return CurrentSpawnPoint;
        }

        public SpawnPointDescriptor NearestSpawnPoint(Transform target)
        {
            // Returns null when there are no points. On equal distances, OrderBy keeps array
            // order.
            return SpawnPoints.OrderBy(point => Vector3.Distance(point.transform.position, target.position)).FirstOrDefault();
        }
    }
}
