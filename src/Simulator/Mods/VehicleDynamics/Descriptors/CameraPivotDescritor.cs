using UnityEngine;

/// <summary>Marks the root of a vehicle's camera pivots piece: the factory hangs it on the vehicle and the cameras find their Pivot children under it.</summary>
[DisallowMultipleComponent]
public class CameraPivotDescritor : BaseVehicleDescriptor
{
}
