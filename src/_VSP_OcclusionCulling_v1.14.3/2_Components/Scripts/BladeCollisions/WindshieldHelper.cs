/*
 * Applies windshield shader settings looked up in the config by weather and intensity, and writes
 * them all into the renderer's property block at once. The modifier-based SetProperties hooks are
 * empty, so Apply alone sets the look. A missing config, missing key or null setting falls back to
 * the disabled state.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;

public class WindshieldHelper : GlassHelper
{
    private readonly WindshieldConfig _windshieldConfig;

    public WindshieldHelper(IEnvironmentService environmentService, Renderer vehicleSkinnedMesh, EnvironmentSetting setting,
        WindshieldConfig windshieldConfig) : base(environmentService, vehicleSkinnedMesh, setting, windshieldConfig)
    {
        _windshieldConfig = windshieldConfig;
    }

    protected override void DisableWeatherProperties()
    {
        // Zeroes only the two drop sizes and _Vaho. Grid, blur, wiper and colour values keep
        // whatever they last held.
        _block.SetFloat("_DynamicDropSize", 0);
        _block.SetFloat("_StaticDropsSize", 0);
        _block.SetFloat("_Vaho", 0);
    }

    protected override void SetProperties(RainyModifier rainyModifier, RainyModifier.Sets set)
    {
    }

    protected override void SetProperties(HailModifier.Sets set)
    {
    }

    protected override void SetProperties(SnowModifier.Sets set)
    {
    }

    protected override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity environmentConfigCurrentIntensity)
    {
        WindshieldSetting setting = null;
        // setting is declared before the check so TryGetValue can fill it. A null stored under the
        // key is treated like a missing key.
        if (_windshieldConfig == null || !_windshieldConfig.Setting.TryGetValue(new WeatherIntensityKey(weather, environmentConfigCurrentIntensity), out setting) || setting == null)
        {
            DisabledOnWeather();
            return;
        }

        // Fetches the renderer's current block first, so properties not written here are kept when
        // the block is set back.
        _vehicleSkinnedMesh.GetPropertyBlock(_block);
        _block.SetFloat("_TimeSpeed", setting.TimeSpeed);
        _block.SetFloat("_Distortion", setting.Distortion);
        _block.SetFloat("_DynamicDropsGrid", setting.DynamicDropsGrid);
        _block.SetFloat("_DynamicDropSize", setting.DynamicDropSize);
        _block.SetFloat("_Vaho", setting.Vaho);
        _block.SetFloat("_StaticDropsGrid", setting.StaticDropsGrid);
        _block.SetFloat("_StaticDropsSize", setting.StaticDropsSize);
        _block.SetFloat("_Blur", setting.Blur);
        _block.SetFloat("_SpeedBlur", setting.SpeedBlur);
        _block.SetFloat("_WiperRange", setting.WiperRange);
        _block.SetColor("_MudColor", setting.MudColor);
        _vehicleSkinnedMesh.SetPropertyBlock(_block);
    }
}
