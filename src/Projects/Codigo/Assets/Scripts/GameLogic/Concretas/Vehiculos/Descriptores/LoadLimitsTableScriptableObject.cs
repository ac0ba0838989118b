using UnityEngine;

/// <summary>The load limits table of a crane (the asset that its CraneDescriptor points to).</summary>
public class LoadLimitsTableScriptableObject : ScriptableObject
{
}
