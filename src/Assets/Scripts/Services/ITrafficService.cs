/*
 * A scene service for traffic: its intensity, the user lane's speed, positions and rotations
 * relative to the user vehicle, and spawning or despawning a dumper.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface ITrafficService : ISceneService
    {
        float TrafficIntensity { get; }

        float GetUserLaneSpeed();

        TSMainManager TsMainManager { get; }

        void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation);

        int SpawnDumper();

        void DespawnDumper();
    }
}
