/*
 * ScriptableObject asset holding one integer, targetDisplay, for a special screen.
 */
using UnityEngine;

public class SpecialScreenConfigurableSetting : ScriptableObject
{
    public int targetDisplay;
}
