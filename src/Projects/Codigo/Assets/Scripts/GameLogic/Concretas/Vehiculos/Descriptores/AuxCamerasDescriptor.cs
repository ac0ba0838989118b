/*
 * Holds a vehicle's auxiliary cameras and, once dependency injection supplies the VR service,
 * gives each camera its render texture and shows it only when the current VR state matches its
 * EnabledInVR flag. Validation fails when the list is null and otherwise runs the base null-field
 * check. Every inspector edit reruns that check and logs an error on failure.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

public class AuxCamerasDescriptor : BaseVehicleDescriptor
{
    public List<AuxCameraInfo> AuxCameras;

    public bool enableByInput = false;
    public bool manualGearAffects = true;

    [Inject]
    private void Init(IGlobalVRService vrService)
    {
        // When the service is not ready, nothing is changed, so each camera keeps its scene state
        // and target texture.
        if (vrService.IsServiceReady)
        {
            var vr = vrService.IsVR();
            for (var i = 0; i < AuxCameras.Count; i++)
            {
        
                var rt = AuxCameras[i].AuxCameraRenderTexture;
                if (rt != null)
                    AuxCameras[i].AuxCamera.targetTexture = rt;
        
                // Example: in VR, a camera flagged EnabledInVR is activated and an unflagged one
                // is deactivated; outside VR, the reverse holds.
                AuxCameras[i].AuxCamera.gameObject.SetActive(vr == AuxCameras[i].EnabledInVR);
            }
        }
    }
    
    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        string sMsg = string.Empty;
        if (ObjectUtil.IsNull(AuxCameras))
        {
            ValidateMsg += Title();
            ValidateMsg += sMsg;
            return false;
        }
        return base.ValidateDescriptor();
    }
    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("Aux Camera Descriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}

[Serializable]
public class AuxCameraInfo
{
    public Camera AuxCamera;
    public bool EnabledInVR;
    public RenderTexture AuxCameraRenderTexture;
}
