/*
 * Resolves the active scenery name from the exercise parameters and builds per-type scenery
 * settings from the ScenesDataSetting asset. For each setting type, a lookup keyed by type stores
 * one of three things: the DEFAULT asset, a copy of it overlaid with the scenery's asset, or the
 * scenery's asset alone. Separately, the scenery's own asset (or DEFAULT when it is absent) goes
 * into a ConfigurationSettings object that is written out through IConfigurationWritable.
 * GetSetting reads from the lookup; FinalizeInScene clears it, after which GetSetting warns and
 * returns default. GetScenary must run first, since every later step uses the name it sets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TellaDor.Configuration;
using System;
using TellaDor.Services.SceneryService.DynamicWater;
using TellaDor.Services;
using TellaDor.Services.scene.Terrain;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.Infraction;

namespace TellaDor.Services.SceneryService
{
    public class SceneryService : AbstractService, ISceneryService, IConfigurationSettingsWritter
    {
        private const string LogTag = "SceneryService";
        [Zenject.Inject] private IContextService _contextService;
        [Zenject.Inject] private IConfigurationWritable _configurationWritable;
        [Zenject.Inject] private ILocalizationService _localizationService;
        [Zenject.Inject] private ScenesDataSetting _scenesDataSetting;

        private IConfigurationSettings _configurationSettings;
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        /// <summary>
        /// Keyed by the exact setting type, so GetSetting&lt;T&gt; finds an entry only when T is
        /// the same type that was registered.
        /// </summary>
        private Dictionary<Type, ISettings> _dictionary = new Dictionary<Type, ISettings>();
        
        public SceneryService(ServiceHelper serviceHelper) : base(serviceHelper)
        {

        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _configurationSettings = new ConfigurationSettings();
            // Recreated on each initialization because FinalizeInScene sets it to null.
            _dictionary = new Dictionary<Type, ISettings>();

            // Must run before FillScenerySettings, which reads _scenery on every lookup.
            GetScenary();
            FillScenerySettings();

            Write(_configurationSettings);
            LoadManagers();
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
        
        void LoadManagers()
        {
            // Both managers are constructed without keeping a reference. The water manager gets
            // the same settings object that was just written, and the terrain manager gets the
            // resolved scenery name.
            new DynamicWaterManager(_configurationSettings);
            new TerrainManager(_localizationService, _scenery);
        }

        public void FinalizeInScene()
        {
            _dictionary.Clear();
            _dictionary = null;
        }

        public void OnExerciseEndInScene()
        {
            
        }

        public T GetSetting<T>()
        {
            var tipo = typeof(T);
                // A null dictionary means FinalizeInScene has run. Both that case and an
                // unregistered type return default(T), which is null for the reference setting
                // types.
                if (_dictionary == null || !_dictionary.ContainsKey(tipo))
            {
                Debug.LogWarning($"{LogTag} No existe setting definido para {tipo}");
                return default(T);
            }
                return (T)_dictionary[tipo];
        }

        public void Write(IConfigurationSettings configurationSettings)
        {
            _configurationWritable.Write(this, configurationSettings);
        }

        private const string Default = "DEFAULT";
        string _scenery;
        void GetScenary()
        {
            // If the parameter is missing, TryGetValue fails and the second test is skipped, so
            // ToUpper is never called on null. The input is upper-cased before it is compared with
            // the enum names, so it can match only names written in upper case.
            if (!_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out _scenery) || 
                !Enum.GetNames(typeof(SceneryParams.TScenery)).Contains(_scenery.ToUpper()))
            {
                // _scenery may be null here, hence the null-conditional call.
                Debug.LogWarning("SceneryService No existe " + _scenery?.ToUpper() + " por lo tanto se establece escenario " + Default);
                _scenery = Default;
            }
            else
            {
                _scenery = _scenery.ToUpper();
            }
        }

        void ConfigSetting<T>() where T : ScenerySetting
        {
            // Default must be a TScenery name, because ScenesDataSetting.GetSetting parses it with
            // Enum.Parse.
            T basicSetting = _scenesDataSetting.GetSetting<T>(Default);
            if (!basicSetting)
            {
                Debug.LogWarning( string.Format("{0} No existe {1} default ",LogTag, typeof(T)));
            }
            else
            {
                _dictionary.Add(typeof(T), basicSetting);
            }

            // With the DEFAULT scenery there is nothing to overlay, so the dictionary keeps the
            // default asset, or nothing if there was none.
            if (_scenery == Default)
                return;

            T sceneSetting = _scenesDataSetting.GetSetting<T>(_scenery);
            // basicSetting may be null here. In that case no entry was added for this type, so
            // ConfigureSetting stores the scenery asset unchanged.
            ConfigureSetting(basicSetting, sceneSetting);
        }

        void ConfigureSetting<T>(T setting, T settingOverride) where T : ScenerySetting
        {
            if (!settingOverride)
            {
                Debug.LogWarning(string.Format("{0} No existe {1} para la configuracion {2}", LogTag, typeof(T), _scenery));
                return;
            }

            // Example: if DEFAULT and the scenery both have a ShadowSetting, the entry becomes a
            // new copy of the default with every non-null field of the scenery asset written over
            // it. If only the scenery has one, the entry is the scenery asset itself.
            if (_dictionary.ContainsKey(typeof(T)))
                _dictionary[typeof(T)] = OverrideSetting(setting, settingOverride);
            else
                _dictionary.Add(typeof(T), settingOverride);
        }

        T OverrideSetting<T>(T settingDefault, T settingToOverride) where T : ScriptableObject
        {
            // Instantiate makes a copy, so the DEFAULT asset itself is not modified by the loop
            // below.
            T settingFake =  GameObject.Instantiate(settingDefault);

            System.Reflection.FieldInfo[] fields = settingFake.GetType().GetFields(System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Public);
            System.Reflection.FieldInfo[] fieldsOverride = settingToOverride.GetType().GetFields(System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Public);
            // Fields are paired by position in the two arrays. Value-type fields are never null,
            // so they are always taken from the override; only null references keep the default's
            // value.
            for (int i = 0; i < fields.Length; i++)
            {
                var valueField = fieldsOverride[i].GetValue(settingToOverride);
                if(valueField != null)
                    fields[i].SetValue(settingFake, valueField);
            }
            return settingFake;
        }

        /// <summary>
        /// Each call both fills the lookup and sets the matching entry in _configurationSettings.
        /// </summary>
        void FillScenerySettings()
        {
            AddFilteredSetting<BasicScenerySetting>();
            AddFilteredSetting<EnvironmentSetting>();
            AddFilteredSetting<EnviroSkySetting>();
            AddFilteredSetting<TrafficSetting>();
            AddFilteredSetting<PostProcessingSetting>();
            AddFilteredSetting<ShadowSetting>();
            AddFilteredSetting<VegetationSetting>();
            AddFilteredSetting<CameraScenerySetting>();
            AddFilteredSetting<MinimapSetting>();
            AddFilteredSetting<SpawnPointSetting>();
        }

        void AddFilteredSetting<T>() where T : ScenerySetting
        {
            ConfigSetting<T>();
            // This second lookup ignores the merged copy. _configurationSettings gets the
            // scenery's own asset when it exists, otherwise the DEFAULT asset, otherwise nothing
            // for this type.
            T sceneConfigSetting = _scenesDataSetting.GetSetting<T>(_scenery);
            if (sceneConfigSetting)
            {
                _configurationSettings.SetSetting<T>(sceneConfigSetting);
                return;
            }

            sceneConfigSetting = _scenesDataSetting.GetSetting<T>(Default);
			
            if (sceneConfigSetting)
            {
                _configurationSettings.SetSetting<T>(sceneConfigSetting);
                return;
            }
        }
    }
}
