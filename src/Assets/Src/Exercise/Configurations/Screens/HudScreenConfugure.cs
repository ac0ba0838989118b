/*
 * ScriptableObject asset holding an editable list of HUD screen positions, empty by default.
 */
using UnityEngine;
using System.Collections.Generic;


public class HudScreenConfiguration : ScriptableObject
{
    [SerializeField] public List<ScreenConfiguration.ScreenPosition> hudPositions =
        new List<ScreenConfiguration.ScreenPosition>();
}
