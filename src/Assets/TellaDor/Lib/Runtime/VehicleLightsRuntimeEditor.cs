/*
 * Provides an in-game tool for tuning the lights of the current vehicle and its trailers. Zenject
 * calls Resolve, which subscribes to the input button. Each press rebuilds a map from each lights
 * descriptor's GameObject name to its lights and toggles shouldShow. ManageLight draws IMGUI
 * controls for one light and applies the edited values straight back to it. WriteFile dumps the
 * mapped lights to Temp/VehicleLights.csv as semicolon-separated lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class VehicleLightsRuntimeEditor : MonoBehaviour
{
    private const int VehicleLightsToolInputName = 100;
    /// <summary>
    /// Spanish formatting writes floats with a decimal comma, for example 0.5 as "0,5", so numbers
    /// never clash with the semicolon separator.
    /// </summary>
    protected static CultureInfo cultureInfo = new CultureInfo("es-ES");

    /// <summary>
    /// Dictionary.Add throws if two descriptors share a GameObject name.
    /// </summary>
    private Dictionary<string, List<Light>> allLightsByDescriptor = new Dictionary<string, List<Light>>();
    private Vector2 scrollPosition = Vector2.zero;

    private IInputService inputService;
    private VehicleDynamics.IVehicleService vehicleService;

    private bool shouldShow = false;

    [Inject]
    private void Resolve(IInputService input, VehicleDynamics.IVehicleService vehicle)
    {
        inputService = input;
        vehicleService = vehicle;

        if (inputService == null)
        {
            // Without an input service the tool could never be toggled, so the component removes
            // itself.
            Destroy(this);
            return;
        }

        inputService.SubscribeButtonPressed(OnButtonPressed, VehicleLightsToolInputName);
    }

    private void OnDestroy()
    {
        allLightsByDescriptor.Clear();
        allLightsByDescriptor = null;
    }

    private void OnButtonPressed(InputEventData obj)
    {
        // Reloading before the toggle means every press, whether it shows or hides the tool, picks
        // up the current main vehicle and trailers.
        LoadLights();
        shouldShow = !shouldShow;
    }

    private void LoadLights()
    {
        allLightsByDescriptor.Clear();

        var mainDescriptor = vehicleService.MainVehicle.GetComponentInVehicle<VehicleLightsDescriptor>();
        allLightsByDescriptor.Add(mainDescriptor.name, AllLightsFromDescriptor(mainDescriptor));

        foreach (var trailer in vehicleService.Trailers)
        {
            var trailerDescriptor = trailer.GetComponentInVehicle<VehicleLightsDescriptor>();
            // Trailers without a lights descriptor are skipped; the main vehicle's descriptor is
            // used as returned.
            if (ObjectUtil.IsNotNull(trailerDescriptor))
            {
                allLightsByDescriptor.Add(trailerDescriptor.name, AllLightsFromDescriptor(trailerDescriptor));
            }
        }
    }

    /// <summary>
    /// Joins nine groups in a fixed order; rotating, emergency, work and cabin lights are left out.
    /// </summary>
    private List<Light> AllLightsFromDescriptor(VehicleLightsDescriptor descriptor)
    {
        List<Light> allLights = new List<Light>();
        allLights.AddRange(descriptor.PositionLights);
        allLights.AddRange(descriptor.BeamLights);
        allLights.AddRange(descriptor.FullBeamLights);
        allLights.AddRange(descriptor.LeftBlinkerLights);
        allLights.AddRange(descriptor.RightBlinkerLights);
        allLights.AddRange(descriptor.FrontFogLights);
        allLights.AddRange(descriptor.RearFogLights);
        allLights.AddRange(descriptor.RearGearLights);
        allLights.AddRange(descriptor.BrakeLights);
        return allLights;
    }

    /// <summary>
    /// Every call reads the light, lets the IMGUI controls return edited values through out
    /// parameters, and writes all five values back, so it must run inside an OnGUI pass. Non-spot
    /// lights get their spot angle written back unchanged.
    /// </summary>
    private void ManageLight(Light light)
    {
        float range = light.range;
        float spotAngle = light.spotAngle;
        Color color = light.color;
        float intensity = light.intensity;
        int shadows = (int)light.shadows;

        GUILayout.BeginHorizontal(GUI.skin.box);
        GUILayout.BeginVertical(GUILayout.Width(RuntimeOnGUIUtils.ScreenWidthPixelsByPercentage(0.03f)));
        GUILayout.Label(light.name);
        GUILayout.EndVertical();
        GUILayout.BeginVertical(GUI.skin.box);
        RuntimeOnGUIUtils.PrintIncrementalSlider("Range", range, 0.1f, out range);
        if (light.type == LightType.Spot)
        {
            RuntimeOnGUIUtils.PrintIncrementalSlider("Spot Angle", spotAngle, 10f, out spotAngle);
        }

        RuntimeOnGUIUtils.PrintColor("Color", color, out color);
        RuntimeOnGUIUtils.PrintIncrementalSlider("Intensity", intensity, 0.1f, out intensity);
        // The toolbar index follows the LightShadows order: 0 None, 1 Hard, 2 Soft.
        shadows = GUILayout.Toolbar(shadows, new string[] { "None", "Hard Shadows", "Soft Shadows" });
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        light.range = range;
        light.spotAngle = spotAngle;
        light.color = color;
        light.intensity = intensity;
        light.shadows = (LightShadows)shadows;
    }

    private void WriteFile()
    {
        List<string> toWrite = new List<string>();
        foreach (string s in allLightsByDescriptor.Keys)
        {
            // Each descriptor's block starts with a header such as "TrailerLights", followed by
            // each light's name and its Key;value lines.
            toWrite.Add($"{s}Lights");
            foreach (Light vehicleLight in allLightsByDescriptor[s])
            {
                toWrite.AddRange(WriteLight(vehicleLight));
            }
        }

        WriteTempFileUtils.WriteFile("Temp/VehicleLights.csv", toWrite);
    }

    private List<string> WriteLight(Light light)
    {
        List<string> light1 = new List<string>();

        light1.Add(light.name);
        light1.Add($"Range;{light.range.ToString(cultureInfo)}");
        if (light.type == LightType.Spot)
            light1.Add($"Spot Angle;{light.spotAngle.ToString(cultureInfo)}");
        // Color uses its own ToString format, not cultureInfo.
        light1.Add($"Color;{light.color.ToString()}");
        light1.Add($"Intensity;{light.intensity.ToString(cultureInfo)}");
        light1.Add($"Shadow Type;{light.shadows.ToString()}");

        return light1;
    }
}
