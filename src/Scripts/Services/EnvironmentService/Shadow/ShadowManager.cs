/*
 * Environment bridge that writes Unity's global shadow quality settings from a per-daytime
 * ShadowSetting preset. Initialize and the scenery-ready callback load the setting and send the
 * bridge-ready signal. Apply looks up the preset for a daytime and remembers that daytime. The
 * tunnel methods change the extra shadow distance and reapply the remembered daytime, so they
 * depend on an earlier successful Apply.
 */
using TellaDor.Configuration;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    public class ShadowManager : EnvironmentBridgeManager, IShadowManager
    {
        private ShadowSetting _shadowSetting;
        
        private bool usingTunnelDistance = false;
        /// <summary>
        /// Remembered so the tunnel methods can reapply without being given a daytime.
        /// </summary>
        private EnvironmentParams.TDaytime lastDaytime;
        
        public ShadowManager(IConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentService, Transform transform)
        {
            base.Initialize(environmentService, transform);
            _shadowSetting = _configuration.GetSetting<ShadowSetting>();
            SendBridgeReady();
        }

        protected override void OnSceneryServiceReady(IService service)
        {
            _shadowSetting = _configuration.GetSetting<ShadowSetting>();
            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            if (ObjectUtil.IsNull(_shadowSetting))
            {
                Debug.LogWarning("No se ha definido el ShadowSetting");
                return;
            }

            ShadowKey key = new ShadowKey(daytime);

            if (!_shadowSetting.Setting.TryGetValue(key, out var value))
            {
                Debug.LogWarning($"No se ha encontrado definido el preset de shadow para la siguiente configuración {daytime}");
                return;
            }

            // Recorded only after a successful lookup, so after a failed Apply the tunnel methods
            // reapply the previous daytime.
            lastDaytime = daytime;

            // The tunnel value is added to the distance, not multiplied: a preset distance of 150
            // with a tunnel value of 50 gives 200 while in a tunnel and 150 otherwise.
            var multiplier = usingTunnelDistance ? _shadowSetting.TunnelDistanceMultiplier : 0;
            
            // These are global QualitySettings values, so they affect every camera until the next
            // Apply.
            QualitySettings.shadowDistance = value.ShadowDistance + multiplier;
            QualitySettings.shadowCascades = (int)value.ShadowCascades;
            QualitySettings.shadowCascade2Split = value.ShadowCascade2Split;
            QualitySettings.shadowCascade4Split = value.ShadowCascade4Split;
        }

        /// <summary>
        /// Flips tunnel mode and reapplies; before any successful Apply, lastDaytime holds the
        /// enum's default value.
        /// </summary>
        public void ToggleTunnelDistance()
        {
            usingTunnelDistance = !usingTunnelDistance;
            Apply(lastDaytime);
        }

        /// <summary>
        /// Forces tunnel mode off rather than toggling, so calling it twice leaves the normal
        /// distance in place.
        /// </summary>
        public void OutOfTunnel()
        {
            usingTunnelDistance = false;
            Apply(lastDaytime);
        }
    }
}
