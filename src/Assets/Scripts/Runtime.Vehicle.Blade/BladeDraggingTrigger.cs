/*
 * Tracks ground contact for this trigger collider by counting the overlapping colliders on the
 * P_Ground or P_GroundTerrain layers, so several touching pieces of ground count as one contact.
 * onDragging(true) fires only when the count goes from zero to one, and onDragging(false) only
 * when it returns to zero; IsDragging reports a positive count.
 */
using System;
using TellaDor.Vehicles;
using UnityEngine;

public class BladeDraggingTrigger : MonoBehaviour
{
    private int pGroundLayer;
    private int pGroundTerrainLayer;
    private int isDragging;

    public void Start()
    {
        pGroundLayer = LayerMask.NameToLayer("P_Ground");
        pGroundTerrainLayer = LayerMask.NameToLayer("P_GroundTerrain");
    }

    public void OnTriggerEnter(Collider otherCollider)
    {
        if (otherCollider.gameObject.layer == pGroundLayer || otherCollider.gameObject.layer == pGroundTerrainLayer)
        {
            if (isDragging == 0)
                onDragging?.Invoke(true);
            isDragging += 1;
        }
    }

    public void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider.gameObject.layer == pGroundLayer || otherCollider.gameObject.layer == pGroundTerrainLayer)
        {
            isDragging -= 1;

            // Clamped so that an exit with no matching enter, such as one after OnDisable has
            // reset the count, cannot leave the count negative.
            if (isDragging < 0)
                isDragging = 0;

            if (isDragging == 0)
                onDragging?.Invoke(false);
        }
    }

    public void OnDisable()
    {
        if (isDragging > 0)
        {
            onDragging?.Invoke(false);
            isDragging = 0;
        }
    }

    public bool IsDragging()
    {
        return isDragging > 0;
    }

    public event Action<bool> onDragging;
}
