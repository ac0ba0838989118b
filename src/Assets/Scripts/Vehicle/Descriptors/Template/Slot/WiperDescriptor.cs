using UnityEngine;

/// <summary>Marks a vehicle's wipers: the Animator beside it plays them on its "Wipers" layer.</summary>
[DisallowMultipleComponent]
public class WiperDescriptor : BaseVehicleDescriptor
{
}
