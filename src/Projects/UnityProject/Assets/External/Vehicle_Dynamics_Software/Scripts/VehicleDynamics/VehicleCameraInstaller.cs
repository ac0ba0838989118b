/*
 * Only in training manager mode, binds a logic camera factory and the
 * TrainingManagerEditorCameraService. That service is one instance, resolvable as itself and as
 * the camera, scene and disposable interfaces. In other modes nothing is bound.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class TrainingManagerCameraInstaller : SMKMonoInstaller
{
    public GameObject LogicCameraTemplate;

    public override void InstallBindings()
    {
        if (!SimMode.IsTrainingManagerMode())
        {
            return;
        }

        Container.BindIFactory<LogicCameraSetting, CamParams, ILogicCamera>()
            .FromFactory<LogicCameraFactory>();

        // The template prefab can be injected only into the logic camera factory.
        Container.BindInstance(LogicCameraTemplate).WhenInjectedInto<IFactory<LogicCameraSetting, CamParams, ILogicCamera>>();

        Container.Bind<TrainingManagerEditorCameraService, IAWSCameraService, ISceneService, IDisposable>().To<TrainingManagerEditorCameraService>().AsSingle();
    }
}
