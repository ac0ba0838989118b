/*
 * Transform helpers for parenting, resetting, copying and depth-first searching of descendants by
 * exact or partial name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformUtils
{
    public static void AddChildAndResetItsLocalPositionAndRotation(this Transform parent, Transform child)
    {
        // Parenting without keeping world values, then zeroing, puts the child at the parent's
        // pivot with its rotation; local scale is kept.
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    public static void AddChild(this Transform parent, Transform child)
    {
        // Keeps the child's world position, rotation and scale; its local values change to match.
        child.SetParent(parent, true);
    }

    public static void ResetLocalTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    public static void CopyTransform(Transform transform, Transform source)
    {
        // Copies world position and rotation only; scale is untouched.
        transform.SetPositionAndRotation(source.position, source.rotation);
    }

    /// <summary>
    /// Depth-first and excluding the transform itself: with children A, holding a grandchild X,
    /// then X, A's grandchild is returned first.
    /// </summary>
    public static Transform FindChildByName(this Transform transform, string name)
    {
        foreach (Transform child in transform)
        {
            if (child.name == name)
            {
                return child;
            }

            Transform found = FindChildByName(child, name);
            if (found != null)
            {
                return found;
            }
        }

        return null;
    }

    /// <summary>
    /// Same order, also searching below matches; an empty partialName matches every descendant.
    /// </summary>
    public static List<Transform> FindAllChildsByPartialName(Transform transform, string partialName)
    {
        var found = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.name.Contains(partialName))
            {
                found.Add(child);
            }

            found.AddRange(FindAllChildsByPartialName(child, partialName));
        }

        return found;
    }
}
