using System;
using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Each list holds plugin interface types in run order, and the order encodes dependencies.
    /// Localized assets load before scene injection. The second network step comes after scenes and
    /// vehicle assets exist and before injection. Services load after injection. The third network
    /// step runs after services are initialized. Replay and training manager have no network steps.
    /// Training manager loads its own assets between injection and services. Debug keeps only the
    /// third network step, which calls Start on every active NetAuthorityBehaviour. Moving an entry
    /// changes what already exists when the next plugin runs.
    /// </summary>
    public static class OrchestratorPluginsConfigurations
    {
        // Session configuration
        public static readonly List<Type> SimulationConfiguration = new List<Type>()
        {
            // Wait until connected to the server and notify that the player is ready
            typeof (INetInitializeFirstStepPlugin),

            // load the configuration act
            typeof (IExerciseConfigurationPlugin),
            typeof (AlgorixPlugin.IAlgorixEnablerPlugin),

            // Load all the scenes (terrain, vehicles and stuff) and the local assets. If this is done, all the
            // game objects will be there and all components get instantiated.
            typeof (IScenesLoaderPlugin),

            // Load all the game objects by vehicle type. Must be done before scene injection because need to be
            // loaded before all components be inject
            typeof (ILocalizedAssetsByVehiclePlugin),

            //HAY que esperar a que los vehiculos se creen para poder instanciarlos en red

            // Spawn the scene objects in the network and set the client ready
            typeof (INetInitializeSecondStepPlugin),

            // Inject the scene after all the components are already instanciated in scene; this has to be done before
            // services can be initialized
            typeof (ISceneInjectPlugin),

            // Load the service mapping configuration and do the services initialization
            typeof (IServicesLoaderPlugin),

            //HAY que esperar a que los vehiculos se creen para poder instanciarlos en red
            // Initialize net networkpermissions
            typeof (INetInitializeThirdStepPlugin),

            // Instantiate the items into the scene
            typeof (IExerciseInstantiatorPlugin)
        };

        // Replay configuration
        public static readonly List<Type> ReplayConfiguration = new List<Type>()
        {
            // load the configuration act
            typeof (IExerciseConfigurationPlugin),
            typeof (AlgorixPlugin.IAlgorixEnablerPlugin),

            // Load all the scenes (terrain, vehicles and stuff) and the local assets. If this is done, all the
            // game objects will be there and all components get instantiated.
            typeof (IScenesLoaderPlugin),

            // Load all the game objects by vehicle type. Must be done before scene injection because need to be
            // loaded before all components be inject
            typeof (ILocalizedAssetsByVehiclePlugin),

            // Do scene injection
            typeof (ISceneInjectPlugin),

            // Load the service mapping configuration and do the services initialization
            typeof (IServicesLoaderPlugin)
        };

        // Training manager configuration
        public static readonly List<Type> TrainingManagerConfiguration = new List<Type>()
        {
            // Load the exercise configuration
            typeof (IExerciseConfigurationPlugin),
            typeof (AlgorixPlugin.IAlgorixEnablerPlugin),

            // Load all the scenes (terrain, vehicles and stuff) and the local assets. If this is done, all the
            // game objects will be there and all components get instantiated.
            typeof (IScenesLoaderPlugin),

            // Load all the game objects by vehicle type. Must be done before scene injection because need to be
            // loaded before all components be inject
            typeof (ILocalizedAssetsByVehiclePlugin),

            // Do scene injection
            typeof (ISceneInjectPlugin),

            // Load the specific assets for training manager
            typeof (ITMLoaderPlugin),

            // Load the service mapping configuration and do the services initialization
            typeof (IServicesLoaderPlugin)
        };

        //TellaDor debug configuration
        public static readonly List<Type> DebugConfiguration = new List<Type>()
        {
            // Load the exercise configuration
            typeof (IExerciseConfigurationPlugin),
            typeof (AlgorixPlugin.IAlgorixEnablerPlugin),

            // Load all the scenes (terrain, vehicles and stuff). If this is done, all the
            // game objects will be there and all components get instantiated.
            typeof (IScenesLoaderPlugin),

            // Load all the game objects by vehicle type. Must be done before scene injection because need to be
            // loaded before all components be inject
            typeof (ILocalizedAssetsByVehiclePlugin),

            // Do scene injection
            typeof (ISceneInjectPlugin),

            // Load the service mapping configuration and do the services initialization
            typeof (IServicesLoaderPlugin),

            // Initialize net networkpermissions
            typeof (INetInitializeThirdStepPlugin)
        };
    }
}
