/*
 * Holds one reference per scenery setting type for a single scenery and serves as the value type
 * in ScenesDataSetting. Each reference has a public property so other code can read or replace it.
 * GetScenerySetting<T> tests the fields in a fixed order and returns the first one that is a T, or
 * null. SceneryService treats that null as the scenery lacking that setting.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    public class ScenesDataModifier
    {
        [SerializeField] private BasicScenerySetting _basicScenerySetting;
        [SerializeField] private EnvironmentSetting _envSetting;
        [SerializeField] private TrafficSetting _trafficSetting;
        [SerializeField] private EnviroSkySetting _enviroSkySettings;
        [SerializeField] private PostProcessingSetting _postProcessingSetting;
        [SerializeField] private ShadowSetting _shadowSetting;
        [SerializeField] private VegetationSetting _vegetationSetting;
        [SerializeField] private CameraScenerySetting _cameraScenerySetting;
        [SerializeField] private MinimapSetting _minimapSetting;
        [SerializeField] private SpawnPointSetting _spawnPointSetting;

        public BasicScenerySetting BasicScenerySetting
        {
            get { return _basicScenerySetting; }
            set { _basicScenerySetting = value; }
        }

        public EnvironmentSetting EnvSetting
        {
            get { return _envSetting; }
            set { _envSetting = value; }
        }

        public TrafficSetting TrafficSetting
        {
            get { return _trafficSetting; }
            set { _trafficSetting = value; }
        }

        public EnviroSkySetting EnviroSkySettings
        {
            get { return _enviroSkySettings; }
            set { _enviroSkySettings = value; }
        }

        public PostProcessingSetting PostProcessingSetting
        {
            get { return _postProcessingSetting; }
            set { _postProcessingSetting = value; }
        }

        public ShadowSetting ShadowSetting
        {
            get { return _shadowSetting; }
            set { _shadowSetting = value; }
        }

        public VegetationSetting VegetationSetting
        {
            get { return _vegetationSetting; }
            set { _vegetationSetting = value; }
        }

        public CameraScenerySetting CameraScenerySetting
        {
            get { return _cameraScenerySetting; }
            set { _cameraScenerySetting = value; }
        }

        public MinimapSetting MinimapSetting
        {
            get { return _minimapSetting; }
            set { _minimapSetting = value; }
        }

        public SpawnPointSetting SpawnPointSetting
        {
            get { return _spawnPointSetting; }
            set { _spawnPointSetting = value; }
        }

        /// <summary>
        /// The order is basic, environment, sky, traffic, post-processing, shadow, vegetation,
        /// camera, minimap, spawn point. A base type such as ScriptableObject returns the first
        /// assigned field: with only the shadow and camera fields set,
        /// GetScenerySetting&lt;ScriptableObject&gt;() returns the shadow setting.
        /// </summary>
        public T GetScenerySetting<T>() where T : ScriptableObject
        {
            // An unassigned field is null and fails the is test, so the lookup moves on to the
            // next field.
            if (_basicScenerySetting is T)
            {
                return _basicScenerySetting as T;
            }
            if (_envSetting is T)
            {
                return _envSetting as T;
            }
            if (_enviroSkySettings is T)
            {
                return _enviroSkySettings as T;
            }
            if (_trafficSetting is T)
            {
                return _trafficSetting as T;
            }
            if (_postProcessingSetting is T)
            {
                return _postProcessingSetting as T;
            }
            if (_shadowSetting is T)
            {
                return _shadowSetting as T;
            }
            if (_vegetationSetting is T)
            {
                return _vegetationSetting as T;
            }
            if (_cameraScenerySetting is T)
            {
                return _cameraScenerySetting as T;
            }
            if (_minimapSetting is T)
            {
                return _minimapSetting as T;
            }
            if (_spawnPointSetting is T)
            {
                return _spawnPointSetting as T;
            }
            return null;
        }
    }
}
