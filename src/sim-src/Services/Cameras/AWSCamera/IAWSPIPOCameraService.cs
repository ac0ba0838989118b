/*
 * Extends the camera service with a second, PO logic camera; each call picks an external, driving
 * or free view, local or remote, for PI, PO or both.
 */
using UnityEngine;

namespace TellaDor.Services
{
    public interface IAWSPIPOCameraService : IAWSCameraService
    {
        ILogicCamera POLogicCamera { get; }
        void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera);
        void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera);
        void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera);
        void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera);
        void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target);
    }
}
