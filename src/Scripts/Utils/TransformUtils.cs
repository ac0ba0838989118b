using System.Collections.Generic;
using UnityEngine;

/// <summary>Hierarchy helpers: hanging a child under a parent, resetting and copying poses, finding children by name.</summary>
public static class TransformUtils
{
    /// <summary>Hangs the child under the parent, at the parent's position and rotation.</summary>
    public static void AddChildAndResetItsLocalPositionAndRotation(this Transform parent, Transform child)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    /// <summary>Hangs the child under the parent, keeping where it is in the world.</summary>
    public static void AddChild(this Transform parent, Transform child)
    {
        child.SetParent(parent, true);
    }

    public static void ResetLocalTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>Puts the transform where the source is, with its rotation.</summary>
    public static void CopyTransform(Transform transform, Transform source)
    {
        transform.SetPositionAndRotation(source.position, source.rotation);
    }

    /// <summary>The first child of that name under the transform, at any depth; null when there is none.</summary>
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

    /// <summary>Every child under the transform, at any depth, whose name holds the given part.</summary>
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
