/*
 * Loads a scene's orchestrator plugins one after another, in the list chosen for the simulator
 * mode. Loading begins only once Initialize has run, the session has started, and any bound global
 * orchestrator has its services initialized. These three signals can arrive in any order. Each
 * plugin is resolved with its Type as the id and then initialized. The next plugin starts only
 * when the current one raises OnPluginInitialized. A resolve failure, a plugin error or an
 * exception stops the chain and raises OnLoadFailed. When the list ends, the orchestrator is
 * marked ready, queued InitializeInScene subscribers run, and OnLoadComplete fires. Dispose
 * finalizes services loaders and then disposes plugins in reverse order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator
{
    public class SceneOrchestrator : IOrchestrator, IInitializable, IDisposable
    {
        private const string LOG_CAT = "SceneOrchestrator";

        [Inject] private DiContainer container;
        [Inject] private ISimulatorModes simulatorModes;
        /// <summary>
        /// When no global orchestrator is bound, loading does not wait for one.
        /// </summary>
        [InjectOptional] private GlobalOrchestratorFromList globalOrchestrator;

        /// <summary>
        /// A single message is shared by every plugin. Its text is set to each plugin's type name
        /// before that plugin initializes.
        /// </summary>
        private readonly HUD.IHUDMessage progressMessage = new HUD.HUDMessage();
        /// <summary>
        /// Holds every resolved plugin in load order, including one that failed, so that Dispose
        /// reaches it.
        /// </summary>
        private readonly List<IOrchestratorPlugin> loadedPlugins = new List<IOrchestratorPlugin>();
        private readonly List<IInitializeInScene> initializeInSceneSubscribers = new List<IInitializeInScene>();

        private SessionTimeManager sessionTimeManager;
        private bool initialized;
        private bool sessionStarted;

        /// <summary>
        /// Stays null until loading starts. Once it is set, it keeps StartLoad from running a
        /// second time.
        /// </summary>
        private List<Type> pluginsConfiguration;
        /// <summary>
        /// Starts at -1 because LoadNextPlugin increments before reading, so the first plugin gets
        /// index 0.
        /// </summary>
        private int currentPluginIndex = -1;
        /// <summary>
        /// The plugin whose success may advance the chain. It is cleared on error and on Dispose,
        /// so later callbacks from that plugin are ignored.
        /// </summary>
        private IOrchestratorPlugin currentPlugin;

        public bool OrchestratorReady { get; private set; }

        public event Action OnLoadComplete;
        public event OrchestratorPluginErrorEvent OnLoadFailed;

        // The exercise loads once the trainee's session starts (the simulator FSM's Session), from its confirmed exercise
        [Inject]
        private void WaitForSession(SessionTimeManager sessionTime)
        {
            sessionTimeManager = sessionTime;
            sessionTimeManager.OnSessionStarted += HandleSessionStarted;
        }

        public void Initialize()
        {
            initialized = true;
            // The global services are not ready yet, so loading waits for their completion event.
            if (globalOrchestrator != null && !globalOrchestrator.AreServiceInitialized)
            {
                globalOrchestrator.OnInitializationComplete += HandleGlobalInitializationComplete;
                return;
            }

            StartLoad();
        }

        private void HandleGlobalInitializationComplete()
        {
            // Unsubscribes first so that this handler runs at most once.
            globalOrchestrator.OnInitializationComplete -= HandleGlobalInitializationComplete;
            StartLoad();
        }

        private void HandleSessionStarted()
        {
            sessionTimeManager.OnSessionStarted -= HandleSessionStarted;
            sessionStarted = true;
            StartLoad();
        }

        private void StartLoad()
        {
            // Whichever of the three callers arrives last passes this guard. Example: the session
            // starts before Initialize; StartLoad returns because initialized is false, and the
            // later Initialize call starts the load.
            if (!initialized || !sessionStarted || pluginsConfiguration != null ||
                (globalOrchestrator != null && !globalOrchestrator.AreServiceInitialized))
            {
                return;
            }

            pluginsConfiguration = GetPluginsConfiguration();
            currentPluginIndex = -1;
            LoadNextPlugin();
        }

        private List<Type> GetPluginsConfiguration()
        {
            // The modes are checked in order: simulation, then replay, then training manager. Any
            // other mode falls back to the debug list.
            if (simulatorModes.IsSimulationMode())
            {
                return OrchestratorPluginsConfigurations.SimulationConfiguration;
            }
            if (simulatorModes.IsReplayMode())
            {
                return OrchestratorPluginsConfigurations.ReplayConfiguration;
            }
            if (simulatorModes.IsTrainingManagerMode())
            {
                return OrchestratorPluginsConfigurations.TrainingManagerConfiguration;
            }
            return OrchestratorPluginsConfigurations.DebugConfiguration;
        }

        private void LoadNextPlugin()
        {
            // Example: with 3 plugins, the indexes used are 0, 1 and 2, and the fourth call
            // reaches 3 and completes. An empty list completes at once.
            if (++currentPluginIndex >= pluginsConfiguration.Count)
            {
                LoadComplete();
                return;
            }

            Type pluginType = pluginsConfiguration[currentPluginIndex];
            IOrchestratorPlugin plugin;
            try
            {
                // The plugin must be bound as IOrchestratorPlugin with its own Type as the
                // identifier.
                plugin = container.ResolveId<IOrchestratorPlugin>(pluginType);
            }
            catch (Exception e)
            {
                // No plugin exists here, so null is passed. currentPluginIndex still points at the
                // type, so Fail's log names it.
                Fail(null, (int)TellaDorOrchestratorErrorCodes.PluginNotFound, "Plugin " + pluginType.Name + " could not be resolved: " + e.Message);
                return;
            }

            Debug.Log(LOG_CAT + " Plugin " + pluginType.Name + " (" + (currentPluginIndex + 1) + "/" + pluginsConfiguration.Count + ")");
            currentPlugin = plugin;
            // The plugin is added before Initialize, so Dispose reaches it even if initialization
            // throws.
            loadedPlugins.Add(plugin);
            // The handlers are attached before Initialize because a plugin may raise either event
            // inside Initialize itself. A success raised there recurses into LoadNextPlugin for
            // the next plugin.
            plugin.OnPluginInitialized += OnPluginInitialized;
            plugin.OnPluginError += OnPluginError;
            progressMessage.message = pluginType.Name;

            try
            {
                plugin.Initialize(progressMessage);
            }
            catch (Exception e) when (plugin == currentPlugin)
            {
                OnPluginError(plugin, (int)TellaDorOrchestratorErrorCodes.ErrorInPluginInitialization, e.ToString());
            }
        }

        private void OnPluginInitialized(IOrchestratorPlugin plugin)
        {
            plugin.OnPluginInitialized -= OnPluginInitialized;
            plugin.OnPluginError -= OnPluginError;
            // A success from a plugin that is no longer current, for example after Dispose,
            // detaches its handlers but does not advance the chain.
            if (plugin == currentPlugin)
            {
                currentPlugin = null;
                LoadNextPlugin();
            }
        }

        private void OnPluginError(IOrchestratorPlugin plugin, int errorCode, string message)
        {
            plugin.OnPluginInitialized -= OnPluginInitialized;
            plugin.OnPluginError -= OnPluginError;
            // Clearing currentPlugin means nothing further from this plugin restarts the chain.
            currentPlugin = null;
            Fail(plugin, errorCode, message);
        }

        private void Fail(IOrchestratorPlugin plugin, int errorCode, string message)
        {
            // The log names the type at the current index. For a resolve failure, that is the type
            // that could not be resolved.
            Debug.LogError(LOG_CAT + " The load stopped at " + pluginsConfiguration[currentPluginIndex].Name + " (" + errorCode + "): " + message);
            OnLoadFailed?.Invoke(plugin, errorCode, message);
        }

        private void LoadComplete()
        {
            // Ready is set before subscribers run, so a subscription made during their calls runs
            // at once.
            OrchestratorReady = true;
            Debug.Log(LOG_CAT + " Load complete");

            // Loops over a copy, so changes to the list made during a subscriber's call do not
            // break the loop.
            foreach (IInitializeInScene subscriber in initializeInSceneSubscribers.ToArray())
            {
                subscriber.InitializeInScene();
            }

            OnLoadComplete?.Invoke();
        }

        public void SubscribeInitializeInScene(IInitializeInScene subscriber)
        {
            // A late subscriber runs immediately. While loading, a duplicate subscriber is queued
            // only once.
            if (OrchestratorReady)
            {
                subscriber.InitializeInScene();
            }
            else if (!initializeInSceneSubscribers.Contains(subscriber))
            {
                initializeInSceneSubscribers.Add(subscriber);
            }
        }

        public void Dispose()
        {
            // A load in progress goes no further: its plugin is not followed by the next one
            currentPlugin = null;

            if (globalOrchestrator != null)
            {
                globalOrchestrator.OnInitializationComplete -= HandleGlobalInitializationComplete;
            }

            sessionTimeManager.OnSessionStarted -= HandleSessionStarted;

            // The scene's services end with the scene, before the plugins that loaded them
            foreach (IServicesLoaderPlugin servicesLoader in loadedPlugins.OfType<IServicesLoaderPlugin>())
            {
                try
                {
                    servicesLoader.FinalizeInScene();
                }
                catch (Exception e)
                {
                    Debug.LogError(LOG_CAT + " FinalizeInScene of the scene services failed: " + e);
                }
            }

            // Plugins are disposed last-loaded first. Each Dispose is wrapped in its own try so
            // that one failure does not skip the rest.
            for (int i = loadedPlugins.Count - 1; i >= 0; i--)
            {
                try
                {
                    loadedPlugins[i].Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogError(LOG_CAT + " Dispose of " + loadedPlugins[i].GetType().Name + " failed: " + e);
                }
            }

            loadedPlugins.Clear();
            initializeInSceneSubscribers.Clear();
            // After Dispose, new subscribers are queued instead of run at once.
            OrchestratorReady = false;
        }
    }
}
