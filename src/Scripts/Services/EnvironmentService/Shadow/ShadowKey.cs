/*
 * Serializable dictionary key that identifies a shadow preset by daytime; equality and hash use
 * only the daytime, and Id holds that daytime's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [Serializable]
    public class ShadowKey
    {

        /// <summary>
        /// Same daytime-only matching as the post-processing key comparer, so Id and IsExpanded
        /// never affect lookups.
        /// </summary>
        public class EqualityComparer : IEqualityComparer<ShadowKey>
        {
            public bool Equals(ShadowKey x, ShadowKey y)
            {
                return ReferenceEquals(x, y) || x.Daytime == y.Daytime;
            }

            public int GetHashCode(ShadowKey obj)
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
        /// Id starts as the name of the default daytime value; the other constructor and ChangeKey
        /// set Id and daytime together.
        /// </summary>
        public ShadowKey()
        {
            _id = _daytime.ToString();
        }
        
        public ShadowKey(EnvironmentParams.TDaytime daytime)
        {
            ChangeKey(daytime);
        }
        
        public void ChangeKey(EnvironmentParams.TDaytime value)
        {
            _id = value.ToString();
            _daytime = value;
        }
    }
}
