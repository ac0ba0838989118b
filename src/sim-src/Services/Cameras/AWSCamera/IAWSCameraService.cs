/*
 * A camera service: events for pivot changes, camera creation and ceiling changes; the main logic
 * camera and camera object; and calls to cycle pivots, change behaviour, toggle cameras (all or by
 * layer) and react to breathalyzer or tiredness levels.
 */
using System;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public interface IAWSCameraService : IService
    {
        event CameraPivotChanged OnCameraPivotChanged;
        event LogicCameraCreated OnCameraCreated;

        event Action<bool> OnCeilingChanged;

        ILogicCamera MainLogicCamera { get; }
        GameObject MainCamera { get; }

        Pivot NextPivot(PIVOT_TYPE type);
        void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target);
        void EnableCameras(bool enable);
        void EnableCamerasWithLayer(bool enable, string layer);
        void OnBreathalyerLevel(BreathalyzerLevel level);
        void OnTirednessLevel(TirednessLevel level);
    }
}
