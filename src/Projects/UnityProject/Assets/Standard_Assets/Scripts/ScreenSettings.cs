/*
 * Describes each display: its index, position in the layout, name, render and UI resolutions, and
 * orientation. Defaults are display 0, Main, 1920x1080 and Portrait. ScreensConfiguration collects
 * these entries in an asset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


[Serializable]
public class ScreenConfiguration
{
    public ScreenConfiguration()
    {
    }

    /// <summary>
    /// Unity stores enum fields as their underlying numbers. Inserting or reordering members
    /// anywhere but the end would change the positions already saved in assets.
    /// </summary>
    public enum ScreenPosition
    {
        Main,
        Left,
        Right,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Dashboard,
        Special,
        Eyes,
        MainRight,
        LeftFront
    }

    [SerializeField] public int displayIndex = 0;
    [SerializeField] public ScreenPosition screenPosition = ScreenPosition.Main;

    [SerializeField] public string name = "Name";
    [SerializeField] public Vector2 resolution = new Vector2(1920, 1080);
    [SerializeField] public Vector2 uiResolution = new Vector2(1920, 1080);
    [SerializeField] public ScreenOrientation orientation = ScreenOrientation.Portrait;
}


[System.Serializable]
public class ScreensConfiguration : ScriptableObject
{
    [SerializeField] public List<ScreenConfiguration> screens = new List<ScreenConfiguration>();
}
