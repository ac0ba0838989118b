using System;
using UnityEngine;

/// <summary>The distances at which a logic camera culls each layer, as CameraScenerySetting lists them for its cameras.</summary>
[Serializable]
public class CullingDistance : ScriptableObject
{
    [SerializeField]
    public float[] cullDistances;
}
