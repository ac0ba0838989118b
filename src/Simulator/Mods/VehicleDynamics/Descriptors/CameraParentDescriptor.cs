/*
 * Holds a single camera pivot parent transform, with no logic of its own.
 */
using UnityEngine;

internal class CameraParentDescriptor : BaseVehicleDescriptor
{
    public Transform CameraPivotParent;
}
