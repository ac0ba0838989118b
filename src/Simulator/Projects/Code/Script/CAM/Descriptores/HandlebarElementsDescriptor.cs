/*
 * Holds the handlebar element transforms; FormerlySerializedAs keeps data saved under the old
 * handlebarLights name.
 */
using UnityEngine.Serialization;
using UnityEngine;

[DisallowMultipleComponent]
public class HandlebarElementsDescriptor : BaseVehicleDescriptor
{
    [FormerlySerializedAs("handlebarLights")]
    public Transform[] handlebarElements;
}
