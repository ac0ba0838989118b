/*
 * ScriptableObject asset holding the antialiasing mode for a post-process layer.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessLayerSettings : ScriptableObject
{

    #region Post Process
    public PostProcessLayer.Antialiasing Antialiasing;
    #endregion
}
