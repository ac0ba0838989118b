/*
 * Environment bridge that instantiates post-processing profile prefabs for the current daytime and
 * can switch them on or off. Initialize reads the Configuration_PostProEnabled flag and loads
 * PostProcessingSetting only when the flag is on, and the scenery-ready callback reloads the
 * setting. Apply then either creates the common profile once or replaces the daytime profiles,
 * keeping the instances in a list that SetActive walks. Both setup steps end with SendBridgeReady.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    public class PostProcessingManager : EnvironmentBridgeManager
    {
        private PostProcessingSetting _postProcessingSetting;
        private bool _postProcessingEnabled;
        /// <summary>
        /// Instances made by Apply; ByDaytime destroys and refills the list, while ByCommon fills
        /// it once.
        /// </summary>
        private List<GameObject> _currentPostProcessProfiles = new List<GameObject>();

        public PostProcessingManager(IConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentService, Transform transform)
        {
            base.Initialize(environmentService, transform);

            // When the key is missing or false, the setting is not loaded here.
            if (_configuration.TryGetValue("Configuration_PostProEnabled",
                out _postProcessingEnabled)
                && _postProcessingEnabled)
            {
                _postProcessingSetting = _configuration.GetSetting<PostProcessingSetting>();
            }

            SendBridgeReady();
        }

        protected override void OnSceneryServiceReady(IService service)
        {
            // Reloaded when the scenery service is ready, whatever the enabled flag says; Apply
            // still checks that flag first.
            _postProcessingSetting = _configuration.GetSetting<PostProcessingSetting>();
            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            if (!_postProcessingEnabled)
            {
                return;
            }

            // False when no setting has been loaded, in which case Apply only logs a warning and
            // creates no profiles.
            if (!_postProcessingSetting)
            {
                Debug.LogWarning("No se ha definido PostProcessingSetting o no se encuentra habilid");
                return;
            }

            switch (_postProcessingSetting.PostProcessingBy)
            {
                case PostProcessingSetting.PostProcessingType.COMMON:
                    ByCommon();
                    break;
                case PostProcessingSetting.PostProcessingType.DAYTIME:
                    ByDaytime(daytime);
                    break;
            }
        }

        /// <summary>
        /// Common mode: the shared profile is instantiated on the first Apply, and later calls keep
        /// it whatever the daytime, because the list is already non-empty.
        /// </summary>
        private void ByCommon()
        {
            if (_currentPostProcessProfiles.Count > 0)
            {
                return;
            }

            _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(_postProcessingSetting.CommonPostProcessingProfile));
        }

        /// <summary>
        /// Daytime mode: every Apply destroys the previous instances before looking up the new
        /// preset, so a missing preset leaves no post-processing profile at all.
        /// </summary>
        private void ByDaytime(EnvironmentParams.TDaytime daytime)
        {
            foreach (var profile in _currentPostProcessProfiles)
            {
                UnityEngine.Object.Destroy(profile);
            }

            _currentPostProcessProfiles.Clear();

            // A freshly built key finds the stored entry because the dictionary's comparer matches
            // on daytime only.
            PostProcessingKey key = new PostProcessingKey(daytime);

            if (!_postProcessingSetting.Setting.TryGetValue(key, out var value))
            {
                Debug.LogWarning($"No se ha encontrado definido el preset de postProcessing para la siguiente configuración {daytime.ToString()}");
                return;
            }

            // Each of the three slots is optional; a preset with only main and rearview set
            // creates two instances.
            if (value.MainPostProcessingProfile != null)
            {
                _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(value.MainPostProcessingProfile));
            }
            if (value.RearviewPostProcessingProfile != null)
            {
                _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(value.RearviewPostProcessingProfile));
            }
            if (value.PassengerPostProcessingProfile != null)
            {
                _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(value.PassengerPostProcessingProfile));
            }
        }

        /// <summary>
        /// Affects only instances that already exist; profiles instantiated by a later Apply are
        /// not switched by this call.
        /// </summary>
        public override void SetActive(bool isOn)
        {
            foreach (var postProcessProfile in _currentPostProcessProfiles) {
                postProcessProfile.SetActive(isOn);
            }
        }
    }
}
