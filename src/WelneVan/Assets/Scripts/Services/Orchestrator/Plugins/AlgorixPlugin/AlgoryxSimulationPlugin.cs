/*
 * Sets Unity's fixed and maximum time steps from configuration. Outside simulation mode, it also
 * takes the AGX Simulation singleton and disables its automatic stepping. If "Algorix_Enabled" is
 * present and false, it reports initialized at once and leaves the time steps untouched. It
 * implements IOrchestratorPlugin directly and raises its own initialized and disposed events.
 * IsEnabled is true only when a Simulation was obtained, and Dispose destroys whatever objects it
 * holds.
 */
using System;
using AGXUnity;
using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    public class AlgoryxSimulationPlugin : IOrchestratorPlugin, IAlgorixEnablerPlugin
    {
        private IConfiguration _configuration;
        private ScriptAssetManager _scriptAssetManager;
        private CollisionGroupsManager _collisionGroupManager;
        public Simulation AGXSimulation { get; private set; }
        private ISimulatorModes _simulatorMode;
        private ISimFleetService _simfleet;
        public bool IsEnabled => AGXSimulation != null;

        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;
        public event OrchestratorPluginErrorEvent OnPluginError;

        [Inject]
        private void Construct(IConfiguration configuration, ISimulatorModes simulatorModes, ISimFleetService simFleet)
        {
            _configuration = configuration;
            _simulatorMode = simulatorModes;
            _simfleet = simFleet;
        }

        public void Initialize(HUD.IHUDMessage progressMessage)
        {
            progressMessage.message = "Initializing Algoryx plugin";

            // A missing key counts as enabled; only an explicit false skips the setup.
            if (_configuration.TryGetValue("Algorix_Enabled", out bool enabled))
            {
                if (!enabled)
                {
                    OnPluginInitialized?.Invoke(this);
                    return;
                }
            }

            // El Time step debe estar fijado a cada Instancia de AGX que se maneje.
            if (_configuration.TryGetValue("Configuration_FixedTimeStep", out float fixedDeltaTime))
            {
                // This is a global Unity setting, so it changes the physics step for the whole
                // application, not just AGX.
                Time.fixedDeltaTime = fixedDeltaTime;
            }

            if (_configuration.TryGetValue("Configuration_MaximumAllowedTimeStep", out float maximumDeltaTime))
            {
                Time.maximumDeltaTime = maximumDeltaTime;
            }

            // In simulation mode AGXSimulation stays null, so IsEnabled is false and Dispose
            // destroys no simulation.
            if (!_simulatorMode.IsSimulationMode())
            {
                AGXSimulation = Simulation.Instance;
                // GetInitialized makes sure the singleton is initialized before the mode is set.
                // With stepping disabled, AGX does not advance on its own.
                AGXSimulation.GetInitialized<Simulation>().AutoSteppingMode = Simulation.AutoSteppingModes.Disabled;
            }

            OnPluginInitialized?.Invoke(this);
        }

        public void Dispose()
        {
            if (AGXSimulation != null)
            {
                // The whole game object is destroyed, not only the component, so a later
                // Simulation.Instance call has to create a new one.
                Object.Destroy(AGXSimulation.gameObject);
            }
            if (_scriptAssetManager != null)
            {
                Object.Destroy(_scriptAssetManager);
            }

            if (_collisionGroupManager != null)
            {
                Object.Destroy(_collisionGroupManager);
            }

            OnPluginDisposed?.Invoke(this);
        }
    }
}
