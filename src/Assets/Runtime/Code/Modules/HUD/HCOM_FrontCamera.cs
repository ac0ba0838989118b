/*
 * Drives the front-camera HUD frames from the main vehicle's auxiliary cameras. SetInitialValues
 * fetches the AuxCamerasDescriptor and binds each non-null render texture to the frame image with
 * the same index. InitializeComponent applies the current enableByInput state once, and Update
 * reapplies it whenever it differs from the cached flag.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_FrontCamera : GenericPanelHandler
    {
        private HDES_FrontCamera _rearCameraDescriptor;
        private AuxCamerasDescriptor _auxCamerasDescriptor;
        private bool enable;


        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _rearCameraDescriptor = GetComponent<HDES_FrontCamera>();

            base.InitializeComponent(screen, descriptor);

            Initialized = true;

            if (_auxCamerasDescriptor.enableByInput){
                EnableCameras(true);
            }else{
                EnableCameras(false);
            }

        }

        private void Update()
        {
            if (_auxCamerasDescriptor.enableByInput != enable)
            {
                if (_auxCamerasDescriptor.enableByInput){
                    EnableCameras(true);
                }else{
                    EnableCameras(false);
                }
                enable = _auxCamerasDescriptor.enableByInput;
            }
        }

        protected override void SetInitialValues()
        {
            _auxCamerasDescriptor = hpq.MainVehicle.GetComponentInVehicle<AuxCamerasDescriptor>();

            for (int i = 0; i < _auxCamerasDescriptor.AuxCameras.Count; i++)
            {
                if (_auxCamerasDescriptor.AuxCameras[i].AuxCameraRenderTexture != null)
                {
                    // FrontCameraFramesImages is indexed by camera index, so it must hold at least
                    // as many entries as AuxCameras; cameras without a texture leave their image
                    // as set in the scene.
                    _rearCameraDescriptor.FrontCameraFramesImages[i].ForkCameraImage.texture = _auxCamerasDescriptor.AuxCameras[i].AuxCameraRenderTexture;
                }
            }
        }

        private void EnableCameras(bool enable)
        {
            for (int i = 0; i < _auxCamerasDescriptor.AuxCameras.Count; i++)
            {
                _auxCamerasDescriptor.AuxCameras[i].AuxCamera.enabled = enable;
                _rearCameraDescriptor.FrontCameraFramesImages[i].ForkFrame.gameObject.SetActive(enable);
            }

        }
    }
}
