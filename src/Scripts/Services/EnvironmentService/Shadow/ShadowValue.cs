/*
 * One daytime's shadow preset; ShadowManager copies its four values straight into Unity's
 * QualitySettings: distance, cascade count, and the split positions for two and four cascades.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    [Serializable]
    public class ShadowValue
    {
        [SerializeField] private float _shadowDistance;
        /// <summary>
        /// Cast to int when written to QualitySettings.shadowCascades.
        /// </summary>
        [SerializeField] private ShadowCascades _shadowCascades;
        [SerializeField] public float _shadowCascade2Split;
        [SerializeField] private Vector3 _shadowCascade4Split;
        
        public float ShadowDistance {
            set => _shadowDistance = value;
            get => _shadowDistance;
        }

        public ShadowCascades ShadowCascades
        {
            set => _shadowCascades = value;
            get => _shadowCascades;
        }

        public float ShadowCascade2Split
        {
            set => _shadowCascade2Split = value;
            get => _shadowCascade2Split;
        }

        public Vector3 ShadowCascade4Split
        {
            set => _shadowCascade4Split = value;
            get => _shadowCascade4Split;
        }

        /// <summary>
        /// A new preset starts with every value at zero until it is edited in the asset.
        /// </summary>
        public ShadowValue()
        {
            _shadowCascade4Split = Vector3.zero;
        }
    }
}
