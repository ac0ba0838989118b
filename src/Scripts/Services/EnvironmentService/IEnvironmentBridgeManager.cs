/*
 * Contract for a bridge that the environment service initializes with the shared configuration,
 * waits on until it is ready, and asks to apply a time of day.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentBridgeManager
    {
        bool IsBridgeReady { get; }
        event Action<IEnvironmentBridgeManager> OnBridgeReady;

        void Initialize(EnvironmentConfigurationParams environmentConfiguration, Transform transform);

        void Apply(EnvironmentParams.TDaytime daytime);

        void SetActive(bool isOn);
    }
}
