/*
 * Asset for the HAIL modifier, holding rows of particle and intensity values edited in the
 * inspector. The Sets class is serializable so Unity can store the array, which starts with four
 * default rows.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [CreateAssetMenu(fileName = "HailModifier.asset", menuName = "Environment/Hail Modifier", order = 2000)]
    public class HailModifier : ModifierEnvironment
    {
        [Serializable]
        public class Sets
        {
            public Vector2 BurstParticles;
            public float StartSpeedParticles;
            public float StaticRainIntensity;
            public float HailIntensity;
            public float RainRefractionIntensity;
        }

        public Sets[] SetsModifier = { new Sets(), new Sets(), new Sets(), new Sets() };

        public override EnvironmentParams.TModifiers ModifierType => EnvironmentParams.TModifiers.HAIL;
    }
}
