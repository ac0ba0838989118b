/*
 * ScriptableObject asset that maps each TScenery value to a ScenesDataModifier holding that
 * scenery's setting assets. Keys compare by scenery value only, so each scenery has at most one
 * entry. SceneryService looks settings up by scenery name through GetSetting, which parses the
 * name into the enum and asks the modifier for the requested type.
 */
using TellaDor.Util;
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    [CreateAssetMenu(fileName = "ScenesDataSetting.asset",
               menuName = "ScenesData Setting",
               order = 2000)]
    public class ScenesDataSetting : ScriptableObject
    {
        [SerializeField]
        private SerializeDictionaryScenesData _setting = new SerializeDictionaryScenesData();

        [Serializable]
        public class SerializeDictionaryScenesData : SerializeDictionary<ScenesDataKey, ScenesDataModifier>
        {
            public SerializeDictionaryScenesData() : base(new ScenesDataKey.EqualityComparer())
            {
            }
        }

        public SerializeDictionary<ScenesDataKey, ScenesDataModifier> Setting
        {
            get { return _setting; }
        }

        public ScenesDataSetting()
        {
            // Adds one entry per enum value by casting each index, from 0 up to the number of
            // values minus one, to TScenery. Add skips keys that are already present.
            Array scenaryNames = Enum.GetValues(typeof(SceneryParams.TScenery));
            for (int i = 0; i < scenaryNames.Length; i++)
            {
                SceneryParams.TScenery scenery = (SceneryParams.TScenery)i;
                Add(scenery);
            }
        }

        public void Add(SceneryParams.TScenery scenery)
        {
            ScenesDataKey key = new ScenesDataKey(scenery);
            // Each call builds a new key object. Presence is judged with the comparer passed to
            // the base dictionary, which compares by scenery value.
            if (!Setting.ContainsKey(key))
            {
                Setting.Add(key, new ScenesDataModifier());
            }
        }

        public void Remove(SceneryParams.TScenery scenery)
        {
            ScenesDataKey key = new ScenesDataKey(scenery);
            if (Setting.ContainsKey(key))
            {
                Setting.Remove(key);
            }
        }

        public T GetSetting<T>(string scenery) where T : ScriptableObject
        {
            // Enum.Parse is case-sensitive here and throws for a name that is not a TScenery
            // member. A scenery without an entry returns null, as does a modifier that has no
            // setting of type T.
            ScenesDataKey key = new ScenesDataKey((SceneryParams.TScenery)Enum.Parse(typeof(SceneryParams.TScenery), scenery));

            if (Setting.TryGetValue(key, out var value))
            {
                return value.GetScenerySetting<T>();
            }
            return null;
        }

    }

    [Serializable]
    public class ScenesDataKey
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        private SceneryParams.TScenery _scenery;
        [SerializeField]
        private bool _isExpanded;

        public ScenesDataKey()
        {
            ChangeKey(SceneryParams.TScenery.DEFAULT);
        }

        public ScenesDataKey(SceneryParams.TScenery scenery)
        {
            ChangeKey(scenery);
        }

        public void ChangeKey(SceneryParams.TScenery scenery)
        {
            // _id is the enum name as text; for example, TScenery.DEFAULT gives "DEFAULT".
            _id = $"{scenery}";
            _scenery = scenery;
        }

        public SceneryParams.TScenery Scenery { get { return _scenery; } }

        public string Id { get { return _id; } }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        public class EqualityComparer : IEqualityComparer<ScenesDataKey>
        {
            public bool Equals(ScenesDataKey x, ScenesDataKey y)
            {
                // The same reference (including both null) or the same scenery value counts as
                // equal. The hash is the enum's integer value, which is consistent with that rule.
                return x == y || x.Scenery == y.Scenery;

            }

            public int GetHashCode(ScenesDataKey obj)
            {
                return (int)obj.Scenery;
            }
        }
    }
}
