/*
 * Asset for the RAINY modifier, with two glass IOR values and rows of particle and intensity
 * values. Sets is serializable so Unity stores the array, which starts with four default rows.
 * RainyManager activates it for both RAINY and THUNDERSTORM weather.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "RainyModifier.asset", menuName = "Environment/Rainy Modifier", order = 2000)]
    public class RainyModifier : ModifierEnvironment
    {
        [Serializable]
        public class Sets
        {
            public Vector2 BurstParticles;
            public float StartSpeedParticles;
            public float StaticRainIntensity;
            public float RainIntensity;
            public float RainRefractionIntensity;
        }

        public float RainGlassIor;
        public float StaticRainGlassIor;
        public Sets[] SetsModifier = { new Sets(), new Sets(), new Sets(), new Sets() };

        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.RAINY;
    }
}
