/*
 * Scenery asset for vegetation. It holds densities and draw distances for the simulation and VR
 * views, each with a separate low-visibility distance set. It also holds a serialized dictionary
 * from intensity key to float, and the baked storage package for each vegetation type.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [CreateAssetMenu(fileName = "VegetationSetting.asset", menuName = "ScenerySetting/Vegetation Setting", order = 2000)]
    public class VegetationSetting : ScenerySetting
    {
        public enum TVegetation
        {
            DEFAULT,
            MEDITERRANEAN,
            CONTINENTAL,
            DESERT
        }

        [Serializable]
        public class VegetationDensity
        {
            /// <summary>
            /// Densities default to 1, the top of their 0–1 range.
            /// </summary>
            [Range(0, 1)] public float treeDensity = 1f;
            [Range(0, 1)] public float plantDensity = 1f;
            [Range(0, 1)] public float grassDensity = 1f;
        }

        [Serializable]
        public class VegetationDistance
        {
            public float vegetationDistance = 200f;
            public float treeDistance = 800f;
            public float billboardDistance = 2000f;
        }

        [Serializable]
        public class VegetationKey
        {
            public EnvironmentService.EnvironmentParams.TIntensity Intensity;

            public VegetationKey(EnvironmentService.EnvironmentParams.TIntensity intensity)
            {
                Intensity = intensity;
            }

            /// <summary>
            /// Keys compare by Intensity alone, so two separate instances with the same intensity
            /// reach the same dictionary entry. The hash is the enum's integer value.
            /// </summary>
            public class EqualityComparer : IEqualityComparer<VegetationKey>
            {
                public bool Equals(VegetationKey x, VegetationKey y) => ReferenceEquals(x, y) || x.Intensity == y.Intensity;
                public int GetHashCode(VegetationKey obj) => (int)obj.Intensity;
            }
        }

        [Serializable]
        public class VegetationPackage
        {
            public TVegetation Vegetation;
            public PersistentVegetationStoragePackage Package;
        }

        [Serializable]
        public class SerializeDictionarySnow : SerializeDictionary<VegetationKey, float>
        {
            /// <summary>
            /// Hands the comparer to the base dictionary, so lookups use intensity equality instead
            /// of reference identity.
            /// </summary>
            public SerializeDictionarySnow() : base(new VegetationKey.EqualityComparer())
            {
            }
        }

        public VegetationDensity simulationDensity = new VegetationDensity();
        public VegetationDistance simulationDistance = new VegetationDistance();
        public VegetationDistance simulationLowVisibilityDistance = new VegetationDistance();
        public VegetationDensity vrDensity = new VegetationDensity();
        public VegetationDistance vrDistance = new VegetationDistance();
        public VegetationDistance vrLowVisibilityDistance = new VegetationDistance();

        [SerializeField] private SerializeDictionarySnow _setting = new SerializeDictionarySnow();

        [Tooltip("The baked vegetation of each country's vegetation")]
        public List<VegetationPackage> Packages = new List<VegetationPackage>();

        /// <summary>
        /// Exposes the field as its base dictionary type.
        /// </summary>
        public SerializeDictionary<VegetationKey, float> Setting => _setting;

        public PersistentVegetationStoragePackage GetPersistentVegetationStoragePackage(TVegetation vegetation)
        {
            // Returns null both when no entry matches and when the matching entry has no package.
            // With several entries for one type, the first in the list wins.
            return Packages.Find(p => p.Vegetation == vegetation)?.Package;
        }
    }
}
