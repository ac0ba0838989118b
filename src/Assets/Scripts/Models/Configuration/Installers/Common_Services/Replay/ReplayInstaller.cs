using System;
using System.Collections.Generic;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Zenject;

public class ReplayInstaller : SMKMonoInstaller
{
    public const string RecordServicePrefab = "RecordService";
    public const string SceneReplayServicePrefab = "SceneReplayService";

    public override void InstallBindings()
    {
        Container.Bind<IErrorHandler>().To<ErrorHandler>().AsSingle();

        ISimulatorModes simMode = Container.Resolve<ISimulatorModes>();
        if (simMode.IsSimulationMode() || simMode.IsTestSceneMode())
        {
            // Created with the scene, so that it sees the network's second step and the spawns of the exercise
            Container.BindInterfacesTo<RecordService>().FromComponentInNewPrefabResource(RecordServicePrefab).AsSingle().NonLazy();
            InitializeAfterVehicleService(typeof(IRecordService));
        }
        else if (simMode.IsReplayMode())
        {
            // Created with the scene, so that it sees the exercise's spawns
            Container.BindInterfacesTo<SceneReplayService>().FromComponentInNewPrefabResource(SceneReplayServicePrefab).AsSingle().NonLazy();
            InitializeAfterVehicleService(typeof(ISceneReplayService));
            // The recording's file as the replay's screens read it (its session: the machine), opened when first asked for
            Container.Bind<ReplayFileManager>().FromMethod(context => new ReplayFileManager(
                context.Container.Resolve<IContextService>().GetVariableValue<string>(SceneReplayService.ReplayFilePathVariable))).AsSingle();
        }
    }

    // The scene services' initialization order (OrchestratorInstaller's list): the service goes right after the vehicle's.
    private void InitializeAfterVehicleService(Type service)
    {
        List<Type> order = Container.ResolveId<List<Type>>("initializationOrder");
        order.Insert(order.IndexOf(typeof(IVehicleService)) + 1, service);
    }
}
