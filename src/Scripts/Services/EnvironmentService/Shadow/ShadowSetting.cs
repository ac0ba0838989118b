/*
 * Scenery setting asset that maps each daytime to a ShadowValue preset and holds the extra
 * distance ShadowManager adds inside tunnels. Its constructor seeds an empty preset for every
 * daytime value, relying on TDaytime running from 0 without gaps.
 */
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.SceneryService;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [CreateAssetMenu(menuName = "ScenerySetting/Shadow Setting", order = 2000
        , fileName = nameof(ShadowSetting) + ".asset")]
    [Serializable]
    public class ShadowSetting : ScenerySetting
    {
        [Serializable]
        public class SerializeDictionaryShadow : SerializeDictionary<ShadowKey, ShadowValue>
        {
            /// <summary>
            /// Daytime-only comparer, so ShadowManager can look up a preset with a freshly built
            /// key.
            /// </summary>
            public SerializeDictionaryShadow() : base(new ShadowKey.EqualityComparer())
            {
            }
        }

        /// <summary>
        /// Added to the preset shadow distance while tunnel mode is on.
        /// </summary>
        [SerializeField] private float _tunnelDistanceMultiplier;
        [SerializeField] private SerializeDictionaryShadow _setting = new SerializeDictionaryShadow();

        public SerializeDictionary<ShadowKey, ShadowValue> Setting => _setting;

        public float TunnelDistanceMultiplier
        {
            get => _tunnelDistanceMultiplier;
            set => _tunnelDistanceMultiplier = value;
        }

        public ShadowSetting()
        {
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                ShadowKey key = new ShadowKey((EnvironmentParams.TDaytime)i);
                if (!Setting.ContainsKey(key))
                {
                    Setting.Add(key, new ShadowValue());
                }
            }
        }
    }
}
