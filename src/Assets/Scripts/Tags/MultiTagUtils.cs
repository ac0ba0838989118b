using UnityEngine;

public static class MultiTagUtils
{
    /// <summary>Whether the object, or the object it belongs to, carries the tag.</summary>
    public static bool HasTag(GameObject gameObject, Tags tag)
    {
        MultiTag multiTag = gameObject.GetComponentInParent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
