/*
 * Marked Obsolete: an asset storing scenery settings as a grid of scenery names by localization
 * names. Data holds one ScenesLocalizedData per scenery–localization pair. Adding a scenery adds
 * an entry for every known localization, adding a localization adds one for every scenery, and
 * each removal deletes every entry carrying that name. GetSetting looks up a pair and returns its
 * first field of the requested type. Unlike ScenesDataSetting, the names here are free strings,
 * not TScenery values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    [Obsolete]
    public class ScenesData : ScriptableObject
    {
        [SerializeField]
        private List<ScenesLocalizedData> _data;

        [SerializeField]
        private List<string> _scenariesList;
        [SerializeField]
        private List<string> _localizationsList;

        public List<string> ScenariesList { get { return _scenariesList; } }

        public List<string> LocalizationsList { get { return _localizationsList; } }

        private string _default = "DEFAULT";

        public ScenesData()
        {
            _scenariesList = new List<string>();
            _localizationsList = new List<string>();
            _data = new List<ScenesLocalizedData>();
            // These three lines establish the pair invariant from the start: one scenery, one
            // localization, one entry.
            ScenariesList.Add(_default);
            LocalizationsList.Add(_default);
            Data.Add(new ScenesLocalizedData(_default, _default));
        }

        public List<ScenesLocalizedData> Data
        {
            get { return _data; }
        }

        public bool ScenaryContains(string scenary)
        {
            return _scenariesList.Contains(scenary);
        }

        public bool LocalizationContains(string localization)
        {
            return _localizationsList.Contains(localization);
        }

        public void AddScene(string scene)
        {
            // A duplicate name is ignored, so no pair is added twice. Example: with 2
            // localizations, adding a new scenery adds 2 entries.
            if (ScenariesList.Contains(scene))
            {
                return;
            }
            ScenariesList.Add(scene);
            foreach (var loc in LocalizationsList)
            {
                Data.Add(new ScenesLocalizedData(scene, loc));
            }

            SetDirtyAsset();
        }

        public void AddLocalization(string loc)
        {
            if (LocalizationsList.Contains(loc))
            {
                return;
            }
            LocalizationsList.Add(loc);
            foreach (var scene in ScenariesList)
            {
                Data.Add(new ScenesLocalizedData(scene, loc));
            }
            SetDirtyAsset();
        }

        public void RemoveScene(string scene)
        {
            if (!ScenariesList.Contains(scene))
            {
                return;
            }
            ScenariesList.Remove(scene);
            // Walks backwards so that removing an item does not shift an index not yet visited.
            // Data.Remove locates the item through the overridden Equals, which matches on both
            // names and so finds this same pair.
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].scenary == scene)
                {
                    Data.Remove(Data[i]);
                }
            }
            SetDirtyAsset();
        }

        public void RemoveLocalization(string localization)
        {
            if (!LocalizationsList.Contains(localization))
            {
                return;
            }
            LocalizationsList.Remove(localization);

            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].localization == localization)
                {
                    Data.Remove(Data[i]);
                }
            }

            SetDirtyAsset();
        }

        private void SetDirtyAsset()
        {
        }

        public T GetSetting<T>() where T : ScriptableObject
        {
            // First throws InvalidOperationException when no pair matches, for example after
            // DEFAULT has been removed from either list.
            return Data.First(i => i.scenary == _default && i.localization == _default).GetSetting<T>();
        }

        public T GetSetting<T>(string scenary, string localization) where T : ScriptableObject
        {
            // Both names must match exactly, including case.
            return Data.First(i => i.scenary == scenary && i.localization == localization).GetSetting<T>();
        }
    }

    [Serializable]
    public class ScenesLocalizedData
    {
        [SerializeField]
        public string scenary;
        [SerializeField]
        public string localization;

        /// <summary>
        /// Only these seven types are stored here. BasicScenerySetting, CameraScenerySetting and
        /// SpawnPointSetting are not, so GetSetting returns null for them.
        /// </summary>
        [SerializeField] private EnvironmentSetting _envSetting;
        [SerializeField] private TrafficSetting _trafficSetting;
        [SerializeField] private EnviroSkySetting _enviroSkySettings;
        [SerializeField] private PostProcessingSetting _postProcessingSetting;
        [SerializeField] private ShadowSetting _shadowSetting;
        [SerializeField] private VegetationSetting _vegetationSetting;
        [SerializeField] private MinimapSetting _minimapSetting;

        public ScenesLocalizedData(string scenary, string localization)
        {
            this.scenary = scenary;
            this.localization = localization;
        }

        public override bool Equals(object obj)
        {
            ScenesLocalizedData data = obj as ScenesLocalizedData;
            // Equality depends only on the scenery and localization names; the setting references
            // are ignored.
            return scenary.Equals(data.scenary) && localization.Equals(data.localization);
        }

        public T GetSetting<T>() where T : ScriptableObject
        {
            // Fields are checked in order and the first one that is a T is returned. An unassigned
            // field fails the is test and falls through, so a T with no assigned field yields
            // null.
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
            if (_minimapSetting is T)
            {
                return _minimapSetting as T;
            }
            if (_shadowSetting is T)
            {
                return _shadowSetting as T;
            }
            if (_vegetationSetting is T)
            {
                return _vegetationSetting as T;
            }
            return null;
        }
    }
}
