/*
 * Asset for the SNOW modifier, holding serializable rows of particle and intensity values edited
 * in the inspector. The array starts with four default rows, and SnowManager activates the asset
 * for both SNOW and SNOWY weather.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "SnowModifier.asset", menuName = "Environment/Snow Modifier", order = 2000)]
    public class SnowModifier : ModifierEnvironment
    {
        [Serializable]
        public class Sets
        {
            public Vector2 BurstParticles;
            public float StartSpeedParticles;
            public float StaticRainIntensity;
            public float SnowIntensity;
            public float RainRefractionIntensity;
        }

        public Sets[] SetsModifier = { new Sets(), new Sets(), new Sets(), new Sets() };

        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.SNOW;
    }
}
