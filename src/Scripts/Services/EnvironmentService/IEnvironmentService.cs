/*
 * Scene service contract for reading the environment configuration, for changing weather, daytime,
 * intensity, wind and event modifiers, and for subscribing to the change events. In
 * EnvironmentService, the one-argument TModifier overload enables the modifier.
 */
using System;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentService : ISceneService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }

        event Action<IEnvironmentConfiguration> OnEnvConfiguration;
        event Action<EnvironmentParams.TWeather> OnWeather;
        event Action<EnvironmentParams.TIntensity> OnIntensity;
        event Action<EnvironmentParams.TIntensity, EnvironmentParams.TDirection> OnWindConfiguration;

        event Action<IModifierEnvironment> OnModifierEnabled;

        void SetModifier(EnvironmentParams.TWeather weather);
        void SetModifier(EnvironmentParams.TDaytime daytime);

        void SetModifier(EnvironmentParams.TModifier modifier);

        void SetModifier(EnvironmentParams.TModifier modifier, bool enabled);

        void SetIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindDirection(EnvironmentParams.TDirection direction);

        bool IsLowVisibility();
    }
}
