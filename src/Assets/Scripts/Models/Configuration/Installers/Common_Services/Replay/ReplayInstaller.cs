using System;
using System.Collections.Generic;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Zenject;

/// <summary>
/// Binds the replay for the exercise scene's context, by the scene's simulator mode: in the simulation mode the record
/// service (a test scene records as it does), in the replay mode the scene replay service (each from its prefab) and the
/// recording's file, each service initialized by the
/// services loader right after the vehicle service; in every mode the handler of the replay's errors.
/// </summary>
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
