using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The machine's front view: its camera shows while the cab's front camera button is held
    public class FrontCameraComponent : BaseVehicleComponent, IFrontCamera
    {
        [SerializeField] private Camera frontCamera;

        public bool IsFrontCamera { get; set; }

        public void FrontCamera(bool rcamera)
        {
            IsFrontCamera = rcamera;
            frontCamera.gameObject.SetActive(rcamera);
        }
    }
}
