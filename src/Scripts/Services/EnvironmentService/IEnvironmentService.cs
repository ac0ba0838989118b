using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The exercise's environment: time of day, weather, wind and the modifiers that they apply. The exercise sets it at
    /// the start; the instructor, the exercise scripts and the replay change it while the exercise runs.
    /// </summary>
    public interface IEnvironmentService : ISceneService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }

        /// <summary>The environment was set or changed: its whole configuration.</summary>
        event Action<IEnvironmentConfiguration> OnEnvConfiguration;
        event Action<EnvironmentParams.TWeather> OnWeather;
        event Action<EnvironmentParams.TIntensity> OnIntensity;
        event Action<EnvironmentParams.TIntensity, EnvironmentParams.TDirection> OnWindConfiguration;

        /// <summary>A modifier is applied (the weather's or an event's).</summary>
        event Action<IModifierEnvironment> OnModifierEnabled;

        void SetModifier(EnvironmentParams.TWeather weather);
        void SetModifier(EnvironmentParams.TDaytime daytime);

        /// <summary>Sets an event on top of the weather.</summary>
        void SetModifier(EnvironmentParams.TModifier modifier);

        /// <summary>Sets or clears an event on top of the weather.</summary>
        void SetModifier(EnvironmentParams.TModifier modifier, bool enabled);

        void SetIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindDirection(EnvironmentParams.TDirection direction);

        /// <summary>True when fog or a heavy rain, snow or hail shortens the sight.</summary>
        bool IsLowVisibility();
    }
}
