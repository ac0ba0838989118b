/*
 * Drives a windshield glass material from the current weather by writing shader properties through
 * the base class's MaterialPropertyBlock on the vehicle renderer. The constructor finds the camera
 * and particle system under the windshield object and binds the camera's render texture to
 * _RainRenderTexture. GlassHelper.OnWeather calls Apply, which picks the rain, hail or snow
 * preset. The preset reads a Sets entry for the current intensity and calls back into the matching
 * SetProperties overload, which sets the particle burst and the glass values. Any other weather
 * disables the weather properties.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;

public class CustomGlassHelper : GlassHelper
{
    private const string STATIC_RAIN_INTENSITY = "_StaticRainIntensity";
    public const string RAIN_DROP_INTENSITY = "_RainDropIntensity";

    public const string RAIN_IOR = "_RainIOR";
    public const string STATIC_RAIN_IOR = "_StaticRainIOR";

    /// <summary>
    /// Uses the base _BrokenIntensity name, whereas the JALTALOR helper overrides it with a
    /// different one.
    /// </summary>
    public override string BrokenGlassShaderProperty => BROKEN_GLASS_SHADER_PROPERTY;
    public static string StaticRainIntensityShaderProperty => STATIC_RAIN_INTENSITY;
    public string RainDropShaderProperty => RAIN_DROP_INTENSITY;
    public string RainIORShaderProperty => RAIN_IOR;
    public string StaticRainIORShaderProperty => STATIC_RAIN_IOR;


    public CustomGlassHelper(IEnvironmentService environmentService, GameObject windshieldGo, Renderer vehicleSkinnedMesh,
        EnvironmentSetting setting) : base(environmentService, windshieldGo, vehicleSkinnedMesh, setting)
    {
        var camera = windshieldGo.GetComponentInChildren<Camera>();
        // Assigned here, after the base constructor has run, because ConfigurateParticleSystem in
        // the base class uses this field.
        particleSystem = windshieldGo.GetComponentInChildren<ParticleSystem>();

        SetRenderTexture(vehicleSkinnedMesh, camera);
    }


    protected override void SetRenderTexture(Renderer vehicleSkinnedMesh, Camera camera)
    {
        // Without a camera target texture the rain is not bound to the glass; a warning is logged
        // and the block is left as it is.
        if (camera == null || camera.targetTexture == null)
        {
            Debug.LogWarning(
                $"WindshieldManager --> La lluvia no se está renderizando a textura. Es necesario settear la textura \"RainToTexture\" en la camara.targetTexture \"OnGlass\".");
            return;
        }

        vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetTexture("_RainRenderTexture", camera.targetTexture);
        vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void DisableWeatherProperties()
    {
        // Writes only to the block; DisabledOnWeather reads the renderer's block before this call
        // and applies it afterwards.
        _block.SetFloat(StaticRainIntensityShaderProperty, 0);
        _block.SetFloat(RAIN_DROP_INTENSITY, 0);
    }

    protected override void SetProperties(RainyModifier rainyModifier, RainyModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _block.SetFloat(RAIN_DROP_INTENSITY, set.RainIntensity);
        _block.SetFloat(RAIN_IOR, rainyModifier.RainGlassIor);
        _block.SetFloat(STATIC_RAIN_IOR, rainyModifier.StaticRainGlassIor);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    /// <summary>
    /// Hail reuses the rain-drop property for its own intensity and leaves both IOR values as they
    /// were.
    /// </summary>
    protected override void SetProperties(HailModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _block.SetFloat(RAIN_DROP_INTENSITY, set.HailIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void SetProperties(SnowModifier.Sets set)
    {
        ConfigurateParticleSystem(set.BurstParticles, set.StartSpeedParticles);

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat(StaticRainIntensityShaderProperty, set.StaticRainIntensity);
        _block.SetFloat(RAIN_DROP_INTENSITY, set.SnowIntensity);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    protected override void Apply(EnvironmentParams.TWeather weather,
        EnvironmentParams.TIntensity environmentConfigCurrentIntensity)
    {
        // Each preset looks up the current intensity from the environment service itself.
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
