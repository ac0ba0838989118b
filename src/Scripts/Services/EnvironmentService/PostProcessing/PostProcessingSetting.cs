/*
 * Scenery setting asset, created from the editor asset menu, that maps each daytime to a
 * PostProcessingModifier and also holds one common profile. PostProcessingBy chooses which of the
 * two PostProcessingManager uses. The constructor seeds an empty preset for every daytime so each
 * one has an entry to fill.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [CreateAssetMenu(menuName = "ScenerySetting/PostProcessing Setting", order = 2000
                                                                                 , fileName = nameof(PostProcessingSetting) + ".asset")]
    [Serializable]
    public class PostProcessingSetting : ScenerySetting
    {
        /// <summary>
        /// COMMON uses the single common profile for all daytimes; DAYTIME looks up a separate
        /// preset for each daytime.
        /// </summary>
        public enum PostProcessingType
        {
            COMMON = 0,
            DAYTIME = 1,
        }

        [Serializable]
        public class SerializeDictionaryPostProcessing : SerializeDictionary<PostProcessingKey, PostProcessingModifier>
        {
            /// <summary>
            /// Built with the daytime comparer so that lookups with new keys hit entries stored
            /// under deserialized keys.
            /// </summary>
            public SerializeDictionaryPostProcessing() : base(new PostProcessingKey.EqualityComparer())
            {
            }
        }

        [SerializeField] private GameObject _commonPostProcessingProfile;
        [SerializeField] private SerializeDictionaryPostProcessing _setting = new SerializeDictionaryPostProcessing();

        public SerializeDictionary<PostProcessingKey, PostProcessingModifier> Setting => _setting;

        /// <summary>
        /// New assets default to DAYTIME.
        /// </summary>
        [SerializeField] public PostProcessingType PostProcessingBy = PostProcessingType.DAYTIME;

        public GameObject CommonPostProcessingProfile
        {
            get => _commonPostProcessingProfile;
            set => _commonPostProcessingProfile = value;
        }

        public PostProcessingSetting()
        {
            // Casts each index to TDaytime, so this assumes the enum's values run from 0 upward
            // without gaps; with four names, keys for 0 through 3 are added. The ContainsKey check
            // adds each daytime at most once.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                PostProcessingKey key = new PostProcessingKey((EnvironmentParams.TDaytime)i);
                if (!Setting.ContainsKey(key))
                {
                    Setting.Add(key, new PostProcessingModifier());
                }
            }
        }
    }
}
