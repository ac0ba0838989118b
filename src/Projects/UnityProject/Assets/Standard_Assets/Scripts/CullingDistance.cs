/*
 * Asset holding the per-layer distances that CullingCamera copies onto a camera.
 */
using System;
using UnityEngine;

[Serializable]
public class CullingDistance : ScriptableObject
{
    [SerializeField]
    public float[] cullDistances;
}
