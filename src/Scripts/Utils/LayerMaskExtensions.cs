/*
 * Tests the layer's bit: layer 3 checks value 8; negative layers give false.
 */
using UnityEngine;

public static class LayerMaskExtensions
{
    public static bool IsLayerInLayerMask(this LayerMask mask, int layer)
    {
        return layer >= 0 && (mask.value & (1 << layer)) != 0;
    }
}
