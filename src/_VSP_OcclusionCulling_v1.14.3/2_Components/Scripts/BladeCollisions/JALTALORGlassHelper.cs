/*
 * Drives the JALTALOR windshield material from the weather through the GlassHelper property block.
 * Its constructor finds the camera and particle system under the windshield object and binds the
 * camera's render texture to _RenderTextureRefraction. Unlike CustomGlassHelper, rain, hail and
 * snow all set the same two values from their Sets, refraction intensity and static rain
 * intensity, after configuring the particle burst. No IOR values are written, and broken glass
 * uses the _BrokenGlass property.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;

public class JALTALORGlassHelper : GlassHelper
{
    public const string RAIN_REFRACTION_INTENSITY = "_RainRefractionIntensity";
    private const string STATIC_RAIN_INTENSITY = "_StaticRainIntensity";

    /// <summary>
    /// Overrides the base _BrokenIntensity name, so the BROKEN and NORMAL states of
    /// SetInteriorGlassState write to this property.
    /// </summary>
    public override string BrokenGlassShaderProperty => "_BrokenGlass";
    public string RainRefractionIntensityShaderProperty => RAIN_REFRACTION_INTENSITY;
    public static string StaticRainIntensityShaderProperty => STATIC_RAIN_INTENSITY;

    public JALTALORGlassHelper(IEnvironmentService environmentService, GameObject windshieldGo, Renderer vehicleSkinnedMesh,
        EnvironmentSetting setting) : base(environmentService, windshieldGo, vehicleSkinnedMesh, setting)
    {
        _windshieldGO = windshieldGo;
        var camera = windshieldGo.GetComponentInChildren<Camera>();
        // Set before SetRenderTexture and before any weather call, since ConfigurateParticleSystem
        // uses it.
        particleSystem = windshieldGo.GetComponentInChildren<ParticleSystem>();
        SetRenderTexture(vehicleSkinnedMesh, camera);
    }

    protected override void SetRenderTexture(Renderer vehicleSkinnedMesh, Camera camera)
    {
        // A missing camera or target texture logs a warning and leaves the refraction texture
        // unbound.
        if (camera == null || camera.targetTexture == null)
        {
            Debug.LogWarning(
                $"WindshieldManager --> La lluvia no se está renderizando a textura. Es necesario settear la textura \"RainToTexture\" en la camara.targetTexture \"OnGlass\".");
            return;
        }

        vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetTexture("_RenderTextureRefraction", camera.targetTexture);
        vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void DisableWeatherProperties()
    {
        // DisabledOnWeather wraps this in a read and write of the renderer's block, so only these
        // two values change.
        _block.SetFloat(RAIN_REFRACTION_INTENSITY, 0);
        _block.SetFloat(StaticRainIntensityShaderProperty, 0);
    }

    protected override void SetProperties(RainyModifier modifier, RainyModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_REFRACTION_INTENSITY, set.RainRefractionIntensity);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void SetProperties(HailModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_REFRACTION_INTENSITY, set.RainRefractionIntensity);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    /// <summary>
    /// Snow uses the same two properties as rain, read from the snow Sets.
    /// </summary>
    protected override void SetProperties(SnowModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_REFRACTION_INTENSITY, set.RainRefractionIntensity);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void Apply(EnvironmentParams.TWeather weather,
        EnvironmentParams.TIntensity environmentConfigCurrentIntensity)
    {
        // Any weather other than these three clears the glass through DisabledOnWeather.
        switch (weather)
        {
            case EnvironmentParams.TWeather.RAINY:
                ApplyRainPreset();
                break;
            case EnvironmentParams.TWeather.HAIL:
                ApplyHailPreset();
                break;
            case EnvironmentParams.TWeather.SNOW:
                ApplySnowPreset();
                break;
            default:
                DisabledOnWeather();
                break;
        }
    }
}
