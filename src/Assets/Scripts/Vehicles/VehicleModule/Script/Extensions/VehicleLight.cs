using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

/// <summary>
/// One light of the vehicle: the lights and the emissive shader property that show it, the condition that turns it on
/// and the method that applies a change. A disabled light (broken) stays off whatever its condition.
/// </summary>
public class VehicleLight
{
    private readonly VehicleLightsController.LightID id;
    private readonly string shaderProperty;
    private readonly List<Renderer> renderers;
    private readonly Func<bool> turnOnCondition;
    private readonly Action<VehicleLightsController.LightID> setMethod;
    private readonly List<Light> lights;
    private bool enabled = true;
    private bool lit;

    public bool CurrentStatus { get; private set; }

    public VehicleLight(VehicleLightsController.LightID id, string shaderProperty, List<Renderer> renderers,
        Func<bool> turnOnCondition, Action<VehicleLightsController.LightID> setMethod, List<Light> lights)
    {
        this.id = id;
        this.shaderProperty = shaderProperty;
        this.renderers = renderers;
        this.turnOnCondition = turnOnCondition;
        this.setMethod = setMethod;
        this.lights = lights;
    }

    /// <summary>Takes the light's status from its condition and applies it when it changed (or always, when forced).</summary>
    public void DoSetMethod(bool force)
    {
        bool status = enabled && turnOnCondition();
        if (!force && status == CurrentStatus)
            return;
        CurrentStatus = status;
        setMethod(id);
    }

    public void SetEnable(bool isEnabled)
    {
        enabled = isEnabled;
    }

    /// <summary>The lights show the light's status.</summary>
    public void SetLights()
    {
        Show(CurrentStatus);
    }

    /// <summary>The emissive property of the vehicle's materials shows the light's status.</summary>
    public void SetShader()
    {
        if (string.IsNullOrEmpty(shaderProperty))
            return;
        foreach (var renderer in renderers)
            if (renderer != null)
                renderer.material.SetFloat(shaderProperty, lit ? 1f : 0f);
    }

    /// <summary>Turns the lights on and off every <paramref name="blinkTime"/> seconds until it is stopped.</summary>
    public IEnumerator<float> Blink(float blinkTime)
    {
        while (true)
        {
            Show(!lit);
            SetShader();
            yield return Timing.WaitForSeconds(blinkTime);
        }
    }

    /// <summary>A flash: the lights change over at each press and release of the flash.</summary>
    public void Burst()
    {
        Show(!lit);
        SetShader();
    }

    private void Show(bool on)
    {
        lit = on;
        foreach (var light in lights)
            if (light != null)
                light.enabled = on;
    }
}
