/*
 * Serializable holder for one Transform entry in TransformSync's list.
 */
using System;
using UnityEngine;

[Serializable]
public class SyncableTransfrom
{
    public Transform transform;

    public SyncableTransfrom(Transform transform)
    {
        this.transform = transform;
    }
}
