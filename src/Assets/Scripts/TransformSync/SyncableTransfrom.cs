using System;
using UnityEngine;

/// <summary>A transform that a TransformSync keeps in step over the network.</summary>
[Serializable]
public class SyncableTransfrom
{
    public Transform transform;

    public SyncableTransfrom(Transform transform)
    {
        this.transform = transform;
    }
}
