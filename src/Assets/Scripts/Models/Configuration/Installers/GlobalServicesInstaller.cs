using TellaDor;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Audio;
using TellaDor.Services.HardwareService;
using TellaDor.Services.PerformanceService;
using TellaDor.Services.ProductService;
using TellaDor.Services.Telemetry;
using TellaDor.Services.VR;
using TellaDor.Services.WorkFlow;
using TellaDor.SimulatorModes;
using Zenject;

public class GlobalServicesInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindInterfacesTo<ConfigurationFromFile>().AsSingle();
        Container.Bind<ISimulatorModes>().To<ConfiguredSimulatorModes>().AsSingle();
        Container.Bind<IContextService>().To<ContextService>().AsSingle();
        Container.Bind<ILocalizationService>().To<LocalizationService>().AsSingle();
        Container.Bind<IInputMapService>().To<InputMapService>().AsSingle();
        Container.Bind<IGameObjectCreationService>().To<GameObjectCreationService>().AsSingle();
        Container.BindInterfacesAndSelfTo<WorkflowService>().AsSingle();
        Container.Bind<ServiceHelper>().AsSingle();
        Container.Bind<ISimFleetService>().To<SimFleetService>().AsSingle();
        Container.Bind<SignalBus>().AsSingle();
        Container.Bind<INetworkMessageService>().To<NetworkMessageService>().AsSingle();
        // The network session: the simulator starts as host, server and client at once
        Container.BindInterfacesAndSelfTo<SimNetworkManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<GlobalTelemetryService>().AsSingle();

        // The session's clocks and trainee identification, used by the simulator FSM's actions
        Container.BindInterfacesAndSelfTo<SessionTimeManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<ExerciseTimeManager>().AsSingle();
        Container.Bind<IFingerprintService>().To<FingerprintService>().AsSingle();
        // The session's history of infractions, events and breakdowns, which the results consolidate
        Container.Bind<TellaDor.EventLog.EventHistoryLogger>().AsSingle();

        // Global services (IGlobalService), initialized in this order
        Container.BindInterfacesTo<ProductService>().FromComponentInNewPrefabResource("ProductService").AsSingle();
        Container.BindInterfacesTo<CoroutineService>().AsSingle();
        Container.BindInterfacesTo<InputService>().AsSingle();
        // The simulator's hardware: its configuration, and the outputs. A station whose configuration gives the platform's
        // mode has the output service, which drives the platform and the board's force feedback; one without, the fake outputs
        Container.BindInterfacesTo<HardwareService>().AsSingle();
        if (Container.Resolve<IConfiguration>().TryGetValue("Configuration_PlatformMode", out int platformMode))
        {
            Container.Bind<IPlatformService>().To<PlatformService>().AsSingle();
            Container.Bind<IForceFeedbackService>().To<ForceFeedbackService>().AsSingle();
            Container.BindInterfacesAndSelfTo<OutputService>().FromComponentInNewPrefabResource("OutputService").AsSingle();
        }
        else
            Container.BindInterfacesTo<FakeOutputService>().AsSingle();
        Container.BindInterfacesTo<GlobalVRService>().AsSingle();
        Container.Bind<IHeadTrackingService>().To<HeadTrackingService>().AsSingle();
        Container.BindInterfacesTo<PerformanceService>().AsSingle();
        Container.BindInterfacesTo<GlobalAudioService>().AsSingle();
        Container.BindInterfacesTo<GlobalCameraService>().AsSingle();
        Container.BindInterfacesTo<TellaDor.Services.Locutions.GlobalLocutionService>().AsSingle();
        Container.BindInterfacesTo<TellaDor.Services.TrainingManager.TrainingManagerGlobalService>().AsSingle();
        Container.BindInterfacesTo<VehicleDatabaseService>().FromComponentInNewPrefabResource("VehicleDatabase").AsSingle();
    }
}
