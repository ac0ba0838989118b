using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pieces of a vehicle's model that come in variants (plates, wheels...): each pivot holds its variants as children,
/// and ObjectPositionY is the position of the one that shows; the creator of the descriptor chooses and shows it.
/// </summary>
public abstract class VehicleTextureDescriptor : MonoBehaviour
{
    [Serializable]
    public class MyList
    {
        public Transform TransformPivot;
        public int ObjectPositionY;
    }

    public List<MyList> TransformPivots = new List<MyList>();

    /// <summary>Chooses at random one variant for every pivot, among the variants of the first.</summary>
    public void ChooseVariant()
    {
        int variants = TransformPivots.Count > 0 && TransformPivots[0].TransformPivot != null ? TransformPivots[0].TransformPivot.childCount : 0;
        int chosen = UnityEngine.Random.Range(0, Mathf.Max(variants, 1));
        foreach (MyList pivot in TransformPivots)
        {
            pivot.ObjectPositionY = chosen;
        }
    }

    /// <summary>Shows on each pivot its chosen variant and hides the others.</summary>
    public void ShowVariants()
    {
        foreach (MyList pivot in TransformPivots)
        {
            if (pivot.TransformPivot == null)
            {
                continue;
            }
            for (int i = 0; i < pivot.TransformPivot.childCount; i++)
            {
                pivot.TransformPivot.GetChild(i).gameObject.SetActive(i == pivot.ObjectPositionY);
            }
        }
    }
}
