/*
 * Holds a single lights prefab parent transform, with no logic of its own.
 */
using UnityEngine;

internal class LightsPrefabParentDescriptor : BaseVehicleDescriptor
{
    public Transform LightsPrefabParent;
}
