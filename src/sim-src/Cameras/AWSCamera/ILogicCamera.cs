/*
 * A logic camera exposes its setting, current behaviour and environment cameras. It can change
 * behaviour, pivot or render mode, reporting render-mode completion through a callback, and can
 * toggle its instanced cameras.
 */
using System;
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    public interface ILogicCamera
    {
        LogicCameraSetting Setting { get; }
        ICameraBehaviourData CurrentBehaviour { get; }
        Camera[] EnvironmentCameras { get; }
        void ChangeBehaviour(ICameraBehaviourData behaviour);
        void ChangePivot(Pivot pivot, PIVOT_TYPE type);
        void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction);
        void EnableInstancedCameras(bool enable);
    }
}
