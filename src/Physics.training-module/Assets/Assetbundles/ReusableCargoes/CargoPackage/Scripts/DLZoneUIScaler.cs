/*
 * Keeps the margins of child RectTransforms constant while the parent is scaled. Awake records
 * each rect's starting offsets as positive insets. Every Update, and the context menu, divides
 * those insets by the parent's world X and Z scale and writes them back, so the insets scale
 * inversely with the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class DLZoneUIScaler : MonoBehaviour
{
    public Transform parent;
    public RectTransform[] scalables;

    private RectTransformOffsets[] scalableOffsets;

    private void Awake()
    {
        scalableOffsets = new RectTransformOffsets[scalables.Length];
        for (int i = 0; i < scalables.Length; i++)
        {
            // offsetMax is negated so that all four stored insets are positive; SetOffsets negates
            // them again when writing.
            scalableOffsets[i] = new RectTransformOffsets(
                scalables[i].offsetMin.x,
                -scalables[i].offsetMax.x,
                scalables[i].offsetMin.y,
                -scalables[i].offsetMax.y);
        }
    }

    private void Update()
    {
        SetOffsets();
    }

    [ContextMenu("Set offsets")]
    private void SetOffsets()
    {
        float scale_x = parent.lossyScale.x;
        // The parent's Z scale is used as the vertical factor.
        float scale_y = parent.lossyScale.z;

        for (int i = 0; i < scalables.Length; i++)
        {
            // Example: a left inset of 10 with a parent X scale of 2 becomes offsetMin.x 5.
            float x1 = scalableOffsets[i].left / scale_x;
            float y1 = scalableOffsets[i].bottom / scale_y;
            float x2 = scalableOffsets[i].right / scale_x;
            float y2 = scalableOffsets[i].top / scale_y;

            scalables[i].offsetMin = new Vector2(x1, y1);
            scalables[i].offsetMax = new Vector2(-x2, -y2);
        }
    }
}

/// <summary>
/// Plain holder for the four insets, all stored as positive values.
/// </summary>
public class RectTransformOffsets
{
    public float left;
    public float right;
    public float bottom;
    public float top;

    public RectTransformOffsets(float left, float right, float bottom, float top)
    {
        this.left = left;
        this.right = right;
        this.bottom = bottom;
        this.top = top;
    }
}
