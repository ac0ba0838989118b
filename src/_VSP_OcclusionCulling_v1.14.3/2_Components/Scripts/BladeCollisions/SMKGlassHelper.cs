/*
 * Sets the glass shader's rain intensities from the weather modifiers through the base class's
 * property block. Rain, hail and snow each pass their particle burst, particle speed and
 * intensities to one shared routine. Rain also sets the glass refraction value. Disabling the
 * weather zeroes both intensities, and Apply runs the base behaviour and then logs the weather.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;

public class SMKGlassHelper : CustomGlassHelper
{
    public const string RAIN_INTENSITY = "_RainIntensity";

    public SMKGlassHelper(IEnvironmentService environmentService, GameObject windshieldGo, Renderer vehicleSkinnedMesh,
        EnvironmentSetting setting) : base(environmentService, windshieldGo, vehicleSkinnedMesh, setting)
    {
    }

    /// <summary>
    /// Left empty, so no render texture is assigned for this glass.
    /// </summary>
    protected override void SetRenderTexture(Renderer vehicleSkinnedMesh, Camera camera)
    {
    }

    protected override void DisableWeatherProperties()
    {
        _block.SetFloat(RAIN_INTENSITY, 0);
        _block.SetFloat(StaticRainIntensityShaderProperty, 0);
    }

    protected override void SetProperties(RainyModifier rainyModifier, RainyModifier.Sets set)
    {
        SetProperties(set.BurstParticles, set.StartSpeedParticles, set.RainIntensity, set.StaticRainIntensity);
        // Reads the block again after the shared routine wrote it, so setting RAIN_IOR keeps the
        // intensities just written.
        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_IOR, rainyModifier.RainGlassIor);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void SetProperties(HailModifier.Sets set)
    {
        SetProperties(set.BurstParticles, set.StartSpeedParticles, set.HailIntensity, set.StaticRainIntensity);
    }

    protected override void SetProperties(SnowModifier.Sets set)
    {
        SetProperties(set.BurstParticles, set.StartSpeedParticles, set.SnowIntensity, set.StaticRainIntensity);
    }

    /// <summary>
    /// Configures particles only when a particle system exists. Hail and snow also write the rain
    /// intensity property, so the shader sees one intensity for all three kinds of weather.
    /// </summary>
    private void SetProperties(Vector2 burst, float speed, float intensity, float staticIntensity)
    {
        if (particleSystem != null)
        {
            ConfigurateParticleSystem(burst, speed);
        }

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_INTENSITY, intensity);
        _block.SetFloat(StaticRainIntensityShaderProperty, staticIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity environmentConfigCurrentIntensity)
    {
        base.Apply(weather, environmentConfigCurrentIntensity);
        Debug.Log($"Windshield: the glass takes {weather} {environmentConfigCurrentIntensity}");
    }
}
