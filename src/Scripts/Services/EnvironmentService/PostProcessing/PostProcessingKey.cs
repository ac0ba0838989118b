/*
 * Serializable dictionary key that identifies a post-processing preset by daytime, with a comparer
 * that matches keys on daytime alone. Id mirrors the daytime's enum name, and IsExpanded is stored
 * with the key but takes no part in equality.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    [Serializable]
    public class PostProcessingKey
    {

        /// <summary>
        /// The hash is the daytime's integer value, consistent with Equals, so two keys built
        /// separately for the same daytime find the same entry.
        /// </summary>
        public class EqualityComparer : IEqualityComparer<PostProcessingKey>
        {
            public bool Equals(PostProcessingKey x, PostProcessingKey y)
            {
                return ReferenceEquals(x, y) || x.Daytime == y.Daytime;
            }

            public int GetHashCode(PostProcessingKey obj)
            {
                return (int)obj.Daytime;
            }
        }

        [SerializeField] private string _id;
        [SerializeField] private EnvironmentParams.TDaytime _daytime;
        [SerializeField] private bool _isExpanded;

        public string Id => _id;

        public EnvironmentParams.TDaytime Daytime => _daytime;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => _isExpanded = value;
        }
        
        /// <summary>
        /// With no argument _daytime holds its default value, so Id starts as that value's name
        /// until deserialization or ChangeKey overwrites both fields.
        /// </summary>
        public PostProcessingKey()
        {
            _id = _daytime.ToString();
        }
        
        public PostProcessingKey(EnvironmentParams.TDaytime daytime)
        {
            ChangeKey(daytime);
        }
        
        /// <summary>
        /// Updates Id and Daytime together so Id reads as the new daytime's name.
        /// </summary>
        public void ChangeKey(EnvironmentParams.TDaytime value)
        {
            _id = value.ToString();
            _daytime = value;
        }
    }
}
