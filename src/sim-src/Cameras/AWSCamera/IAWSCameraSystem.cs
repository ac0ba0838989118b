/*
 * Builds and drives logic cameras. It creates them from a setting and camera options, and applies
 * a pivot with a behaviour, given either as an enum with a target or as behaviour data, also onto
 * a plain camera object. It changes a camera's pivot, render mode or behaviour, the last from data
 * or by an id string.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public interface IAWSCameraSystem
    {
        ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams);
        T CreateCamera<T>(LogicCameraSetting setting, CamParams camParams) where T : class, ILogicCamera;
        void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting);
        void ApplyUsing(ILogicCamera camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting);
        void ApplyUsing(GameObject camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting);
        void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type);
        void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting);
        void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData behaviour);
        void ChangeBehaviour(ILogicCamera camera, string id);
    }
}
