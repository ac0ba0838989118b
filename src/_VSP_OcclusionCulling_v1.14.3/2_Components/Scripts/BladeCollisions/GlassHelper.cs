/*
 * Base for windshield glass helpers that keep weather and damage effects on a vehicle renderer in
 * step through one MaterialPropertyBlock. Each write reads the renderer's current block first and
 * sets it back afterwards, so properties written elsewhere are kept. OnWeather toggles the
 * windshield object and the global WindshieldIntensity shader value for rain, hail and snow, then
 * calls the subclass's Apply. The Apply*Preset helpers fetch the modifier for that weather from
 * the EnvironmentSetting and pass the Sets entry for the current intensity to the subclass's
 * SetProperties. SetInteriorGlassState handles broken, mud and shot glass, and Dispose turns
 * weather effects off and drops the block.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;

public abstract class GlassHelper
{
    public const string BROKEN_GLASS_SHADER_PROPERTY = "_BrokenIntensity";
    private const string MUD_GLASS_SHADER_PROPERTY = "_MudIntensity";
    private const string REFRACTION_SHADER_PROPERTY = "_ChannelARefraction";

    /// <summary>
    /// When false, OnWeather keeps WindshieldIntensity at 0 even in rain, hail or snow, though
    /// Apply still sets the glass properties.
    /// </summary>
    public bool RainFallAllowed { get; set; } = true;


    protected MaterialPropertyBlock _block;
    public ParticleSystem particleSystem;
    private EnvironmentSetting _setting;
    private IEnvironmentService _environmentService;
    protected Renderer _vehicleSkinnedMesh;
    protected GameObject _windshieldGO;

    protected abstract void Apply(EnvironmentParams.TWeather weather,
        EnvironmentParams.TIntensity environmentConfigCurrentIntensity);

    protected abstract void DisableWeatherProperties();
    protected abstract void SetProperties(RainyModifier rainyModifier, RainyModifier.Sets set);
    protected abstract void SetProperties(HailModifier.Sets set);
    protected abstract void SetProperties(SnowModifier.Sets set);

    public virtual string BrokenGlassShaderProperty => BROKEN_GLASS_SHADER_PROPERTY;
    public static string MudGlassShaderProperty => MUD_GLASS_SHADER_PROPERTY;
    public static string RefractionShaderProperty => REFRACTION_SHADER_PROPERTY;

    /// <summary>
    /// Weathers that enable the windshield object and the global intensity; any other value turns
    /// both off.
    /// </summary>
    private List<EnvironmentParams.TWeather> _modifiersActivate = new List<EnvironmentParams.TWeather>
    {
        EnvironmentParams.TWeather.HAIL,
        EnvironmentParams.TWeather.RAINY,
        EnvironmentParams.TWeather.SNOW
    };


    protected GlassHelper(IEnvironmentService environmentService, GameObject windshieldGo,
        Renderer vehicleSkinnedMesh, EnvironmentSetting setting)
    {
        _environmentService = environmentService;
        _vehicleSkinnedMesh = vehicleSkinnedMesh;
        _windshieldGO = windshieldGo;
        _block = new MaterialPropertyBlock();
        _setting = setting;
    }

    /// <summary>
    /// This constructor leaves _windshieldGO unset, so OnWeather skips activating a windshield
    /// object.
    /// </summary>
    protected GlassHelper(IEnvironmentService environmentService, Renderer vehicleSkinnedMesh,
        EnvironmentSetting setting, WindshieldConfig windshieldConfig)
    {
        _environmentService = environmentService;
        _vehicleSkinnedMesh = vehicleSkinnedMesh;
        _block = new MaterialPropertyBlock();
        _setting = setting;
    }

    protected virtual void SetRenderTexture(Renderer vehicleSkinnedMesh, Camera camera)
    {
    }

    /// <summary>
    /// Each state sets one property: BROKEN and NORMAL set the broken value to 1 and 0, MUD and
    /// CLEAN do the same for the mud value, and SHOT and REPAIRED for the refraction value.
    /// Unlisted values throw.
    /// </summary>
    public void SetInteriorGlassState(GLASS_STATE glassState)
    {
        _vehicleSkinnedMesh.GetPropertyBlock(_block);

        switch (glassState)
        {
            case GLASS_STATE.BROKEN:
                _block.SetFloat(BrokenGlassShaderProperty, 1);
                break;
            case GLASS_STATE.MUD:
                _block.SetFloat(MudGlassShaderProperty, 1);
                break;
            case GLASS_STATE.CLEAN:
                _block.SetFloat(MudGlassShaderProperty, 0);
                break;
            case GLASS_STATE.NORMAL:
                _block.SetFloat(BrokenGlassShaderProperty, 0);
                break;
            case GLASS_STATE.SHOT:
                _block.SetFloat(RefractionShaderProperty, 1);
                break;
            case GLASS_STATE.REPAIRED:
                _block.SetFloat(RefractionShaderProperty, 0);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(glassState), glassState, null);
        }

        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }


    public void OnWeather(EnvironmentParams.TWeather weather)
    {
        // Unity's bool conversion also skips a destroyed object, not only a null reference.
        if (_windshieldGO)
        {
            _windshieldGO.SetActive(_modifiersActivate.Contains(weather));
        }

        if (!RainFallAllowed || !_modifiersActivate.Contains(weather))
        {
            Shader.SetGlobalFloat("WindshieldIntensity", 0);
        }
        else if(_modifiersActivate.Contains(weather))
        {
            Shader.SetGlobalFloat("WindshieldIntensity", 1);
        }

        Apply(weather, _environmentService.EnvironmentConfig.CurrentIntensity);
    }


    public void DisabledOnWeather()
    {
        Shader.SetGlobalFloat("WindshieldIntensity", 0);
        // After Dispose the block is null, so a later call only resets the global value.
        if (ObjectUtil.IsNull(_vehicleSkinnedMesh) || ObjectUtil.IsNull(_block))
        {
            return;
        }

        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        DisableWeatherProperties();
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }

    public void Dispose()
    {
        DisabledOnWeather();
        // DisabledOnWeather runs first because it still needs the block.
        _block.Clear();
        _block = null;
    }

    protected void ApplyRainPreset()
    {
        var weatherModifier = _environmentService.EnvironmentConfig.CurrentIntensity;

        _setting.GetModifier(EnvironmentParams.TModifiers.RAINY, out var rainModifier);
        var rainyModifier = (RainyModifier)rainModifier;
        // The intensity's integer value picks the set; for example, an intensity with value 2
        // takes SetsModifier[2]. The cast throws if the stored modifier has another type.
        var rainSets = rainyModifier.SetsModifier[(int)weatherModifier];

        SetProperties(rainyModifier, rainSets);
    }

    protected void ApplyHailPreset()
    {
        var weatherModifier = _environmentService.EnvironmentConfig.CurrentIntensity;

        _setting.GetModifier(EnvironmentParams.TModifiers.HAIL, out var hailModifier);
        var hailSets = ((HailModifier)hailModifier).SetsModifier[(int)weatherModifier];

        SetProperties(hailSets);
    }

    protected void ApplySnowPreset()
    {
        var weatherModifier = _environmentService.EnvironmentConfig.CurrentIntensity;

        _setting.GetModifier(EnvironmentParams.TModifiers.SNOW, out var snowModifier);
        var snowSets = ((SnowModifier)snowModifier).SetsModifier[(int)weatherModifier];

        SetProperties(snowSets);
    }

    protected void ConfigurateParticleSystem(Vector2 burstVector2, float speed)
    {
        // One burst at time 0.5 whose minimum and maximum counts come from x and y, truncated to
        // short; for example, (10.7, 20.2) gives 10 and 20.
        ParticleSystem.Burst burst = new ParticleSystem.Burst(0.5f, (short)burstVector2.x, (short)burstVector2.y);

        particleSystem.emission.SetBursts(new[]
        {
            burst
        });

        // The main module is a handle to the particle system, so setting startSpeed on this copy
        // changes the system.
        var main = particleSystem.main;
        main.startSpeed = speed;
    }
}
