using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    /// <summary>Marks what the driver's camera of a loader turns to follow when the boom is raised: its CameraTarget.</summary>
    [DisallowMultipleComponent]
    public class CameraFollowerDescriptor : BaseVehicleDescriptor
    {
        public Transform CameraTarget;
    }
}
