using UnityEngine;

/// <summary>The special screens' settings that the product sets for its number of screens: the display that shows them.</summary>
public class SpecialScreenConfigurableSetting : ScriptableObject
{
    public int targetDisplay;
}
