using UnityEngine;

/// <summary>Widgets of the in-game (OnGUI) tuning windows: sizes by share of the screen, a value with - and + steps, a colour.</summary>
public static class RuntimeOnGUIUtils
{
    public static float ScreenWidthPixelsByPercentage(float percentage)
    {
        return Screen.width * percentage;
    }

    /// <summary>The value with its label, and buttons that take it down or up by the increment.</summary>
    public static void PrintIncrementalSlider(string label, float value, float increment, out float result)
    {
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

    /// <summary>The colour with its label, a slider a channel.</summary>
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
