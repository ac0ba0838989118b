/*
 * Holds the triangle joint transform, marked NotNull; it adds no validation of its own.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TriangleJointDescriptor : BaseVehicleDescriptor
{
    [NotNull] public Transform triangle;
}
