/*
 * Reports the pallet's own collisions with objects tagged Furniture or Ground, found through a
 * MultiTag on the hit object or its parents. It does this through two delegates, one for entering
 * contact and one for leaving it. Each handler returns early when its delegate has no subscribers,
 * which skips the tag lookup.
 */
using System;
using UnityEngine;
using Zenject;

public class PalletController : MonoBehaviour
{
    /// <summary>
    /// Public delegate fields rather than events, so outside code can also assign or invoke them
    /// directly.
    /// </summary>
    public Action<Collision> OnPalletHitOnGroundOrFurniture;
    public Action<Collision> OnPalletNoHitOnGroundOrFurniture;

    void OnCollisionEnter(Collision collision)
    {
        if (OnPalletHitOnGroundOrFurniture == null) return;

        MultiTag multiTagGO = collision.gameObject.GetComponentInParent<MultiTag>();
        if (multiTagGO != null)
        {
            if (MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Furniture) ||
                MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Ground))
            {
                OnPalletHitOnGroundOrFurniture(collision);
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (OnPalletNoHitOnGroundOrFurniture == null) return;

        MultiTag multiTagGO = collision.gameObject.GetComponentInParent<MultiTag>();
        if (multiTagGO != null)
        {
            if (MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Furniture) ||
                MultiTagUtils.HasTag(multiTagGO.gameObject, Tags.Ground))
            {
                OnPalletNoHitOnGroundOrFurniture(collision);
            }
        }
    }
}
