using TellaDor.Services.EnvironmentService;
using UnityEngine;

/// <summary>
/// The cab's glass of the SMK glass shader (CustomShaders/Vehicles/SMKGlass): the drops of rain, hail or snow on it, and
/// the particles that fall on it, as the weather's modifier gives them for its intensity.
/// </summary>
public class SMKGlassHelper : GlassHelper
{
    public const string RAIN_INTENSITY = "_RainIntensity";
    public const string STATIC_RAIN_INTENSITY = "_StaticRainIntensity";
    public const string RAIN_IOR = "_RainIOR";

    public SMKGlassHelper(IEnvironmentService environmentService, GameObject windshieldGo, Renderer vehicleSkinnedMesh,
        EnvironmentSetting setting) : base(environmentService, windshieldGo, vehicleSkinnedMesh, setting)
    {
        particleSystem = windshieldGo.GetComponentInChildren<ParticleSystem>(true);
    }

    protected override void DisableWeatherProperties()
    {
        _block.SetFloat(RAIN_INTENSITY, 0);
        _block.SetFloat(STATIC_RAIN_INTENSITY, 0);
    }

    protected override void SetProperties(RainyModifier rainyModifier, RainyModifier.Sets set)
    {
        SetProperties(set.BurstParticles, set.StartSpeedParticles, set.RainIntensity, set.StaticRainIntensity);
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

    private void SetProperties(Vector2 burst, float speed, float intensity, float staticIntensity)
    {
        if (particleSystem != null)
        {
            ConfigurateParticleSystem(burst, speed);
        }

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(RAIN_INTENSITY, intensity);
        _block.SetFloat(STATIC_RAIN_INTENSITY, staticIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity environmentConfigCurrentIntensity)
    {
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

        Debug.Log($"Windshield: the glass takes {weather} {environmentConfigCurrentIntensity}");
    }
}
