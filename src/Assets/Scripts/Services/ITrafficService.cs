using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>The scenery's traffic: its intensity, the speed of the trainee's lane and places along the trainee's way.</summary>
    public interface ITrafficService : ISceneService
    {
        float TrafficIntensity { get; }

        float GetUserLaneSpeed();

        /// <summary>The road network of the scene (the minimap relocates the machine on its lanes).</summary>
        TSMainManager TsMainManager { get; }

        /// <summary>The place and heading on the road a distance from the trainee's machine, or none where there is no road.</summary>
        void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation);

        /// <summary>Places a dumper to load beside the trainee's excavator: -2 where its arm or bucket is wrongly placed, -1 where no dumper fits.</summary>
        int SpawnDumper();

        /// <summary>Takes away the dumper placed to load.</summary>
        void DespawnDumper();
    }
}
