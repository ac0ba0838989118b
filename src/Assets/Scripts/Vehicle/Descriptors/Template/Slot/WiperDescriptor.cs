/*
 * Empty descriptor component, allowed once per GameObject, adding nothing to its base.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class WiperDescriptor : BaseVehicleDescriptor
{
}
