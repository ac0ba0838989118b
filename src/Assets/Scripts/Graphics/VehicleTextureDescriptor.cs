/*
 * Picks one variant among the children of pivot transforms. ChooseVariant draws a single index
 * from the first pivot's child count and stores it in every pivot, so all pivots show the same
 * variant. ShowVariants then activates only that child under each pivot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class VehicleTextureDescriptor : MonoBehaviour
{
    [Serializable]
    public class MyList
    {
        public Transform TransformPivot;
        public int ObjectPositionY;
    }

    public List<MyList> TransformPivots = new List<MyList>();

    public void ChooseVariant()
    {
        int variants = TransformPivots.Count > 0 && TransformPivots[0].TransformPivot != null ? TransformPivots[0].TransformPivot.childCount : 0;
        // With 3 children the index is 0 to 2; with no pivots, or a null first pivot, Max gives 1
        // and the index is 0.
        int chosen = UnityEngine.Random.Range(0, Mathf.Max(variants, 1));
        foreach (MyList pivot in TransformPivots)
        {
            pivot.ObjectPositionY = chosen;
        }
    }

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
                // An index at or beyond a pivot's child count hides every child of that pivot.
                pivot.TransformPivot.GetChild(i).gameObject.SetActive(i == pivot.ObjectPositionY);
            }
        }
    }
}
