using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>A part of the scene that takes the environment (sky, light, post-processing, shadows).</summary>
    public interface IEnvironmentBridgeManager
    {
        bool IsBridgeReady { get; }
        event Action<IEnvironmentBridgeManager> OnBridgeReady;

        void Initialize(EnvironmentConfigurationParams environmentConfiguration, Transform transform);

        /// <summary>Applies the time of day, with the weather of the configuration given at Initialize.</summary>
        void Apply(EnvironmentParams.TDaytime daytime);

        void SetActive(bool isOn);
    }
}
