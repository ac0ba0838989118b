/*
 * Vehicle descriptor that holds one Transform, set in the scene as CameraTarget.
 */
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    [DisallowMultipleComponent]
    public class CameraFollowerDescriptor : BaseVehicleDescriptor
    {
        public Transform CameraTarget;
    }
}
