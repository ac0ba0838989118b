using System;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Vehicles;
using VehicleFactory;
using Zenject;

/// <summary>
/// Binds, for the exercise scene's context, the trainee's machine: the user vehicle factory that builds it from the
/// vehicle database's piece collections, and the vehicle service that has it built, starts it and places it; the
/// factories of its pieces made after the spawn, its configuration (the parsed settings of its entry), the controller of its lights, the hub its breakdowns are given and its rearview mirrors.
/// </summary>
public class VehicleServicesInstaller : SMKMonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindIFactory<int, Action<IUserVehicle>, IUserVehicle>().FromFactory<UserVehicleFactory>();
        Container.BindInterfacesTo<VehicleService>().AsSingle();
        Container.Bind<ISpawnPointService>().To<SpawnPointService>().AsSingle();
        Container.BindInterfacesTo<VehicleSpawnerService>().AsSingle();
        Container.BindInterfacesAndSelfTo<AlgoryxCollisionsService>().AsSingle();
        Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();
        Container.Bind<VehiclesHub>().AsSingle();
        Container.Bind<IRearviewService>().To<RearviewService>().AsSingle();
        Container.Bind<IVehicleFactoryService>().To<VehicleFactoryService>().AsSingle();
        Container.Bind<IVehicleConfigurationParserService>().To<VehicleConfigurationParserService>().AsSingle();
        Container.BindInterfacesAndSelfTo<VehicleLightsController>().FromComponentInNewPrefabResource("VehicleLightsController").AsSingle().NonLazy();
    }
}
