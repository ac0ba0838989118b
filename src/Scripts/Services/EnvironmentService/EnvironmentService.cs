/*
 * Owns the environment configuration for a scene, fills it from the exercise parameters, and keeps
 * bridges and modifier managers in step with it. InitializeInScene reads the setting and the
 * parameters, then subscribes to and initializes every bridge. Once all bridges report ready,
 * Apply runs and the service raises OnServiceReady a single time. Each setter changes one field
 * and reruns Apply, which has each bridge apply the daytime and rebuilds the applied modifier
 * list. The setter then raises its own change event. FinalizeInScene only removes the bridge
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentService : MonoService, IEnvironmentService
    {
        private const string LogTag = "EnvironmentService";

        [Inject] protected IContextService _contextService;
        [Inject] protected IConfiguration _configuration;
        [Inject] private List<IEnvironmentBridgeManager> _bridgeManagers;
        [Inject] private List<IModifiersManager> _modifiersManagers;
        [InjectOptional] private IEnvironmentComponents _environmentComponents;

        /// <summary>
        /// The single configuration instance, handed to every bridge through Initialize and
        /// returned as EnvironmentConfig, so bridges and readers all share the same object.
        /// </summary>
        protected EnvironmentConfigurationParams _environmentConfigurationOverride = new EnvironmentConfigurationParams();
        private EnvironmentSetting _setting;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action<IEnvironmentConfiguration> OnEnvConfiguration;
        public event Action<EnvironmentParams.TWeather> OnWeather;
        public event Action<EnvironmentParams.TIntensity> OnIntensity;
        public event Action<EnvironmentParams.TIntensity, EnvironmentParams.TDirection> OnWindConfiguration;
        public event Action<IModifierEnvironment> OnModifierEnabled;

        public IEnvironmentConfiguration EnvironmentConfig => _environmentConfigurationOverride;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _setting = _configuration.GetSetting<EnvironmentSetting>();
            SetContextVariables();

            foreach (IEnvironmentBridgeManager bridge in _bridgeManagers)
            {
                // Subscribing before Initialize catches a bridge that signals during its own
                // Initialize, as EnvironmentManager does.
                bridge.OnBridgeReady += OnBridgeReady;
                bridge.Initialize(_environmentConfigurationOverride, transform);
            }

            // Checks readiness once after the loop. This covers bridges that were already ready
            // and an empty bridge list, for which TrueForAll returns true.
            OnBridgeReady(null);
        }

        private void OnBridgeReady(IEnvironmentBridgeManager bridge)
        {
            // Continues only the first time every bridge is ready; later or repeated signals
            // return here.
            if (IsServiceReady || !_bridgeManagers.TrueForAll(b => b.IsBridgeReady))
            {
                return;
            }

            // Apply runs before IsServiceReady is set and the event is raised, so listeners find
            // the configuration already filled in.
            Apply();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// Virtual, so a subclass can fill the configuration differently. A missing or invalid
        /// parameter leaves the default shown.
        /// </summary>
        protected virtual void SetContextVariables()
        {
            _environmentConfigurationOverride.CurrentDaytime = Parameter("DAYTIME", EnvironmentParams.TDaytime.DAY);
            _environmentConfigurationOverride.CurrentWeather = Parameter("WEATHER_TYPE", EnvironmentParams.TWeather.SUNNY);
            _environmentConfigurationOverride.CurrentIntensity = Parameter("WEATHER_INTENSITY", EnvironmentParams.TIntensity.NONE);
            _environmentConfigurationOverride.CurrentIntensityWind = Parameter("WIND_INTENSITY", EnvironmentParams.TIntensity.NONE);
            _environmentConfigurationOverride.CurrentDirectionWind = Parameter("WIND_DIRECTION", EnvironmentParams.TDirection.NORTH);
        }

        private T Parameter<T>(string key, T defaultValue) where T : struct
        {
            // Enum.TryParse ignores case, so "rainy" gives RAINY. It also accepts numbers, which
            // IsDefined then checks: "12" for TWeather parses to 12, is not a defined value, and
            // yields SUNNY.
            if (!_contextService.OriginalExerciseParameteres.TryGetValue(key, out string value))
            {
                Debug.LogWarning($"{LogTag} The exercise sets no {key}: {defaultValue}");
                return defaultValue;
            }

            if (!Enum.TryParse(value, true, out T parsed) || !Enum.IsDefined(typeof(T), parsed))
            {
                Debug.LogWarning($"{LogTag} The exercise's {key} [{value}] is not a {typeof(T).Name}: {defaultValue}");
                return defaultValue;
            }

            return parsed;
        }

        /// <summary>
        /// Bridges apply first, so EnvironmentManager updates the hour and degrees before modifiers
        /// are picked and before OnEnvConfiguration is raised.
        /// </summary>
        private void Apply()
        {
            foreach (IEnvironmentBridgeManager bridge in _bridgeManagers)
            {
                bridge.Apply(_environmentConfigurationOverride.CurrentDaytime);
            }

            List<IModifierEnvironment> applied = _environmentConfigurationOverride.ModifiersApplied;
            // The list is rebuilt on every call. A modifier that is no longer active drops out,
            // and OnModifierEnabled fires again for each modifier that is still active.
            applied.Clear();
            foreach (IModifiersManager manager in _modifiersManagers)
            {
                // A modifier is added only when its manager is active and the setting holds an
                // asset of the same type; with no setting, none is added. Example: RAINY weather
                // makes RainyManager active, and the setting's first RAINY asset is added.
                // DaytimeManager is always active.
                if (manager.IsActive(_environmentConfigurationOverride) && _setting != null && _setting.GetModifier(manager.ModifierType, out IModifierEnvironment modifier))
                {
                    applied.Add(modifier);
                    OnModifierEnabled?.Invoke(modifier);
                }
            }

            Debug.Log($"{LogTag} Environment: {_environmentConfigurationOverride}; modifiers applied: {applied.Count}");
            OnEnvConfiguration?.Invoke(_environmentConfigurationOverride);
        }

        public void SetModifier(EnvironmentParams.TWeather weather)
        {
            _environmentConfigurationOverride.CurrentWeather = weather;
            // Apply runs before OnWeather, so handlers see degrees and modifiers that already
            // match the new weather.
            Apply();
            OnWeather?.Invoke(weather);
        }

        /// <summary>
        /// Raises no event specific to daytime; listeners learn of the change through
        /// OnEnvConfiguration.
        /// </summary>
        public void SetModifier(EnvironmentParams.TDaytime daytime)
        {
            _environmentConfigurationOverride.CurrentDaytime = daytime;
            Apply();
        }

        public void SetModifier(EnvironmentParams.TModifier modifier)
        {
            SetModifier(modifier, true);
        }

        public void SetModifier(EnvironmentParams.TModifier modifier, bool enabled)
        {
            // Because this is a set, enabling a modifier twice or disabling an absent one leaves
            // it unchanged, but Apply still runs.
            if (enabled)
            {
                _environmentConfigurationOverride.CurrentModifierEvents.Add(modifier);
            }
            else
            {
                _environmentConfigurationOverride.CurrentModifierEvents.Remove(modifier);
            }

            Apply();
        }

        public void SetIntensity(EnvironmentParams.TIntensity intensity)
        {
            _environmentConfigurationOverride.CurrentIntensity = intensity;
            Apply();
            OnIntensity?.Invoke(intensity);
        }

        public void SetWindIntensity(EnvironmentParams.TIntensity intensity)
        {
            _environmentConfigurationOverride.CurrentIntensityWind = intensity;
            Apply();
            OnWindConfiguration?.Invoke(intensity, _environmentConfigurationOverride.CurrentDirectionWind);
        }

        public void SetWindDirection(EnvironmentParams.TDirection direction)
        {
            _environmentConfigurationOverride.CurrentDirectionWind = direction;
            Apply();
            OnWindConfiguration?.Invoke(_environmentConfigurationOverride.CurrentIntensityWind, direction);
        }

        /// <summary>
        /// FOG weather or the FOG event always counts as low visibility. Otherwise only HIGH
        /// intensity counts, and only for a weather other than SUNNY, CLEAR or CLOUDY: RAINY HIGH
        /// gives true, RAINY MODERATE false, CLOUDY HIGH false.
        /// </summary>
        public bool IsLowVisibility()
        {
            EnvironmentConfigurationParams configuration = _environmentConfigurationOverride;
            if (configuration.CurrentWeather == EnvironmentParams.TWeather.FOG || configuration.CurrentModifierEvents.Contains(EnvironmentParams.TModifier.FOG))
            {
                return true;
            }

            return configuration.CurrentIntensity == EnvironmentParams.TIntensity.HIGH &&
                   configuration.CurrentWeather != EnvironmentParams.TWeather.SUNNY &&
                   configuration.CurrentWeather != EnvironmentParams.TWeather.CLEAR &&
                   configuration.CurrentWeather != EnvironmentParams.TWeather.CLOUDY;
        }

        /// <summary>
        /// Leaves IsServiceReady and the configuration as they are.
        /// </summary>
        public void FinalizeInScene()
        {
            foreach (IEnvironmentBridgeManager bridge in _bridgeManagers)
            {
                bridge.OnBridgeReady -= OnBridgeReady;
            }
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
