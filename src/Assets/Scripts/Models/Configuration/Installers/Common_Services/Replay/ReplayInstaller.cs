using System;
using System.Collections.Generic;
using TellaDor.Exceptions;
using TellaDor.Services;
using TellaDor.Services.Replay;
using VehicleDynamics;
using Zenject;

/// <summary>
/// Binds the replay for the exercise scene's context: in the simulation mode the record service (from the
/// "RecordService" prefab), which the services loader initializes after the vehicle service; in every mode the
/// handler of the replay's errors.
/// </summary>
public class ReplayInstaller : SMKMonoInstaller
{
    public const string RecordServicePrefab = "RecordService";

    public override void InstallBindings()
    {
        Container.Bind<IErrorHandler>().To<ErrorHandler>().AsSingle();

        if (SimMode.IsSimulationMode())
        {
            // Created with the scene, so that it sees the network's second step and the spawns of the exercise
            Container.BindInterfacesTo<RecordService>().FromComponentInNewPrefabResource(RecordServicePrefab).AsSingle().NonLazy();
            InitializeAfterVehicleService(typeof(IRecordService));
        }
    }

    // The scene services' initialization order (OrchestratorInstaller's list): the service goes right after the vehicle's.
    private void InitializeAfterVehicleService(Type service)
    {
        List<Type> order = Container.ResolveId<List<Type>>("initializationOrder");
        order.Insert(order.IndexOf(typeof(IVehicleService)) + 1, service);
    }
}
