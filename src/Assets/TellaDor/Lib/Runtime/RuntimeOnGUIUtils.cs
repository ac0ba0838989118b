/*
 * Helpers for Unity's GUILayout that turn a screen fraction into pixels and draw rows that edit a
 * float or a colour.
 */
using UnityEngine;

public static class RuntimeOnGUIUtils
{
    /// <summary>
    /// Takes a fraction, not a percent: 0.25 on a 1920-pixel screen gives 480.
    /// </summary>
    public static float ScreenWidthPixelsByPercentage(float percentage)
    {
        return Screen.width * percentage;
    }

    public static void PrintIncrementalSlider(string label, float value, float increment, out float result)
    {
        // Each click moves the value by one increment, with no bounds. The label shows the new
        // value to two decimals.
        result = value;
        GUILayout.BeginHorizontal();
        GUILayout.Label(label);
        if (GUILayout.Button("-"))
            result -= increment;
        GUILayout.Label(result.ToString("F2"));
        if (GUILayout.Button("+"))
            result += increment;
        GUILayout.EndHorizontal();
    }

    public static void PrintColor(string label, Color color, out Color result)
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(label);
        result = new Color(
            GUILayout.HorizontalSlider(color.r, 0f, 1f),
            GUILayout.HorizontalSlider(color.g, 0f, 1f),
            GUILayout.HorizontalSlider(color.b, 0f, 1f),
            GUILayout.HorizontalSlider(color.a, 0f, 1f));
        GUILayout.EndHorizontal();
    }
}
