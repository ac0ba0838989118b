using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Places the trainee's machine: at the current, an indexed or the nearest spawn point, or where the network asks.
    /// </summary>
    public interface IVehicleSpawnerService : ISceneService
    {
        void RequestSpawn();
        void RequestSpawnAt(int index);
        void SpawnToTheNearestPoint();
        void NetRequestSpawnAt(Vector3 position, Quaternion rotation);
    }
}
