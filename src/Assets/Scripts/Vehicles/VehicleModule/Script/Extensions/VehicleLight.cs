/*
 * A single vehicle light drives a set of Light components and renderers whose shader float
 * reflects whether it is lit. DoSetMethod works out the wanted status from the enabled flag and
 * the turn-on condition. It then calls the set callback only on a change or when forced; SetLights
 * shows that status. Blink is a coroutine that toggles the lights and the shader on each wait, and
 * Burst does one toggle.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;

public class VehicleLight
{
    private readonly VehicleLightsController.LightID id;
    private readonly string shaderProperty;
    private readonly List<Renderer> renderers;
    private readonly Func<bool> turnOnCondition;
    private readonly Action<VehicleLightsController.LightID> setMethod;
    private readonly List<Light> lights;
    /// <summary>
    /// Starts true, so a new light follows its turn-on condition until it is disabled.
    /// </summary>
    private bool enabled = true;
    /// <summary>
    /// What is shown right now; blinking flips it independently of CurrentStatus.
    /// </summary>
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

    public void DoSetMethod(bool force)
    {
        // A disabled light resolves to off, whatever the condition says.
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

    public void SetLights()
    {
        Show(CurrentStatus);
    }

    public void SetShader()
    {
        // A light without a shader property changes only its Light components.
        if (string.IsNullOrEmpty(shaderProperty))
            return;
        foreach (var renderer in renderers)
            if (renderer != null)
                renderer.material.SetFloat(shaderProperty, lit ? 1f : 0f);
    }

    public IEnumerator<float> Blink(float blinkTime)
    {
        // Runs until the caller stops the coroutine.
        while (true)
        {
            Show(!lit);
            SetShader();
            yield return Timing.WaitForSeconds(blinkTime);
        }
    }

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
