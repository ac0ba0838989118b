/*
 * Marker descriptor with no members; DisallowMultipleComponent allows only one per object.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class CameraPivotDescritor : BaseVehicleDescriptor
{
}
