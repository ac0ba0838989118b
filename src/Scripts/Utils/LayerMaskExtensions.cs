using UnityEngine;

/// <summary>Layer mask helpers.</summary>
public static class LayerMaskExtensions
{
    /// <summary>Whether the layer (0 to 31) is one of the mask's.</summary>
    public static bool IsLayerInLayerMask(this LayerMask mask, int layer)
    {
        return layer >= 0 && (mask.value & (1 << layer)) != 0;
    }
}
