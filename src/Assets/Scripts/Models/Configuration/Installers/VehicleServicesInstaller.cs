/*
 * Registers the vehicle services in the container. A factory builds a user vehicle from an int and
 * a callback. The vehicle, spawn-point, spawner, collision, cargo-collision, rearview, factory and
 * configuration-parser services are single instances.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Vehicles;
using VehicleFactory;
using Zenject;

public class VehicleServicesInstaller : SMKMonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindIFactory<int, Action<IUserVehicle>, IUserVehicle>().FromFactory<UserVehicleFactory>();
        // BindInterfacesTo makes this service reachable only through its interfaces, not by its
        // concrete type.
        Container.BindInterfacesTo<VehicleService>().AsSingle();
        Container.Bind<ISpawnPointService>().To<SpawnPointService>().AsSingle();
        Container.BindInterfacesTo<VehicleSpawnerService>().AsSingle();
        Container.BindInterfacesAndSelfTo<AlgoryxCollisionsService>().AsSingle();
        Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();
        Container.Bind<VehiclesHub>().AsSingle();
        Container.Bind<IRearviewService>().To<RearviewService>().AsSingle();
        Container.Bind<IVehicleFactoryService>().To<VehicleFactoryService>().AsSingle();
        Container.Bind<IVehicleConfigurationParserService>().To<VehicleConfigurationParserService>().AsSingle();
        // NonLazy makes the container build the lights controller from its Resources prefab at
        // install time rather than on first resolve.
        Container.BindInterfacesAndSelfTo<VehicleLightsController>().FromComponentInNewPrefabResource("VehicleLightsController").AsSingle().NonLazy();
    }
}
