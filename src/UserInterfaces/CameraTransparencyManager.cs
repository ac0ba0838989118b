/*
 * Switches the vehicle materials listed by a TransparentPiecesDescriptor between a fading,
 * transparent setup and an opaque one, following the pivot type the camera moves to. Initialize
 * stores the camera service and looks up the descriptor on the injected main vehicle. If the
 * descriptor exists, it subscribes to pivot changes and starts in fade mode. Driving pivots fade
 * the materials and external pivots make them opaque, while Dispose removes the subscription.
 */
using TellaDor.RetroSpectivaHUD;
using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using TellaDor.CerberusAWS;
using DG.Tweening;
using Rewired;
using TellaDor.PerformanceAnalysis.Log;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using InControl;
using Common.Captions;
using TellaDor.Exercise;
using TellaDor.Context;
using TellaDor.Services;
using SpritesManagement;
using TellaDor.T2D;
using VehiclePart.Part;
using Zenject;

namespace TellaDor.Services
{
    public class CameraTransparencyManager : MonoBehaviour
    {
        /// <summary>
        /// Injected by Zenject; if it is null, Initialize only stores the camera service.
        /// </summary>
        [Inject] protected IVehicleService _vehicleService;
        protected IAWSCameraService _cameraService;
        private TransparentPiecesDescriptor _transparentPiecesDescriptor;




        public void Initialize(IAWSCameraService cameraService)
        {
            _cameraService = cameraService;
            if(_vehicleService!=null){
                _transparentPiecesDescriptor = _vehicleService.MainVehicle.GetComponentInVehicle<TransparentPiecesDescriptor> ();
                // Without a descriptor no subscription is made, so UpdateMeshesTransparency never
                // runs with a null descriptor.
                if (_transparentPiecesDescriptor != null) {
					SubscribeToCameraChange();
					SetToFade(_transparentPiecesDescriptor.TargetMaterials);
				}
			}		
        }

		void SubscribeToCameraChange()
		{
			if (_cameraService != null) {
				_cameraService.OnCameraPivotChanged += UpdateMeshesTransparency;
			}              
		}

		void UnsbscribeToCameraChange()
		{
			if (_cameraService != null) {
				_cameraService.OnCameraPivotChanged -= UpdateMeshesTransparency;
			}              
		}


        void UpdateMeshesTransparency(ILogicCamera camera, Pivot pivot, AWSCamera.PIVOT_TYPE type)
        {										
			// Pivot types other than EXTERNAL and DRIVING leave the materials unchanged.
			if (type == PIVOT_TYPE.EXTERNAL) {
				SetToOpaque(_transparentPiecesDescriptor.TargetMaterials);
			}else if (type == PIVOT_TYPE.DRIVING) {
				SetToFade(_transparentPiecesDescriptor.TargetMaterials);
			}

		}


		void SetToFade(List<Material> targetMaterials)

		{
			foreach (var material in targetMaterials) {
				// Queue 3000 is Unity's Transparent queue, so these materials are drawn after
				// opaque geometry; SetToOpaque restores 2000, the Geometry queue. Each shader
				// property is written only if the material's shader declares it.
				material.renderQueue = 3000;			
				if (material.HasProperty("_DstBlend")) {						
					material.SetFloat("_DstBlend", 10);
				}
				if (material.HasProperty("_Mode")) {						
					material.SetFloat("_Mode", 2);
				}
				if (material.HasProperty("_SrcBlend")) {						
					material.SetFloat("_SrcBlend", 5);
				}
				if (material.HasProperty("_ZWrite")) {						
					material.SetFloat("_ZWrite", 0);
				}
				// The keyword is toggled even when none of the properties above exist on the
				// shader.
				material.EnableKeyword("_ALPHABLEND_ON");					
			}
		}

		void SetToOpaque(List<Material> targetMaterials)
		{	
			foreach (var material in targetMaterials) {
				material.renderQueue = 2000;
				if (material.HasProperty("_DstBlend")) {						
					material.SetFloat("_DstBlend", 0);
				}
				if (material.HasProperty("_Mode")) {						
					material.SetFloat("_Mode", 0);
				}
				if (material.HasProperty("_SrcBlend")) {						
					material.SetFloat("_SrcBlend", 1);
				}
				if (material.HasProperty("_ZWrite")) {						
					material.SetFloat("_ZWrite", 1);
				}
				material.DisableKeyword("_ALPHABLEND_ON");
			}
		}
        /// <summary>
        /// Unity does not call this automatically, so the owner must call it to detach the handler
        /// from the camera service.
        /// </summary>
        public void Dispose()
        {
            UnsbscribeToCameraChange();
        }

    
    }
}
