using System;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The cameras of the exercise: the trainee's logic camera, placed at the machine's pivots and moved by camera
    /// behaviours; it tells when a camera changes pivot.
    /// </summary>
    public interface IAWSCameraService : IService
    {
        event CameraPivotChanged OnCameraPivotChanged;
        event LogicCameraCreated OnCameraCreated;

        /// <summary>The view has gone under a ceiling (true), or out from under it.</summary>
        event Action<bool> OnCeilingChanged;

        ILogicCamera MainLogicCamera { get; }
        GameObject MainCamera { get; }

        /// <summary>Moves the main camera to the next pivot of the type, and gives that pivot (null when there is none).</summary>
        Pivot NextPivot(PIVOT_TYPE type);
        void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target);
        void EnableCameras(bool enable);
        void EnableCamerasWithLayer(bool enable, string layer);
        void OnBreathalyerLevel(BreathalyzerLevel level);
        void OnTirednessLevel(TirednessLevel level);
    }
}
