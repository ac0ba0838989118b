/*
 * Tests a tag on the nearest MultiTag on the object or its parents.
 */
using UnityEngine;

public static class MultiTagUtils
{
    public static bool HasTag(GameObject gameObject, Tags tag)
    {
        MultiTag multiTag = gameObject.GetComponentInParent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
