/*
 * Mirrors the main vehicle's auxiliary cameras onto HUD frames. SetInitialValues looks up the
 * vehicle's AuxCamerasDescriptor and assigns each camera's render texture to the frame image at
 * the same index. Update then polls enableByInput every frame. Only when that flag differs from
 * the cached one does it switch every camera and its frame on or off together.
 */
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_AuxCameraController : GenericPanelHandler
    {
        private HDES_AuxCameraInfo _auxCamera;
        private AuxCamerasDescriptor _auxCamerasDescriptor;
        /// <summary>
        /// Starts true, so while enableByInput stays true nothing is toggled, and the cameras keep
        /// their scene state until the flag first turns false.
        /// </summary>
        private bool enable = true;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _auxCamera = GetComponent<HDES_AuxCameraInfo>();

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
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
                    _auxCamera.AuxCameraFramesImages[i].ForkCameraImage.texture = _auxCamerasDescriptor.AuxCameras[i].AuxCameraRenderTexture;
                }
            }
        }


        private void EnableCameras(bool enable)
        {
            for (int i = 0; i < _auxCamerasDescriptor.AuxCameras.Count; i++)
            {
                _auxCamerasDescriptor.AuxCameras[i].AuxCamera.enabled = enable;
                _auxCamera.AuxCameraFramesImages[i].ForkFrame.gameObject.SetActive(enable);
            }
        }
    }
}
