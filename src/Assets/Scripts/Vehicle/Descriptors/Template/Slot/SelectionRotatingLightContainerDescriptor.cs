/*
 * Holds the transforms that contain selectable rotating lights. In the editor, OnValidate reports
 * an empty list, or the first null entry by index; otherwise the base check decides.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class SelectionRotatingLightContainerDescriptor : BaseVehicleDescriptor
{
    public List<Transform> selectionRotatingLightContainers = new List<Transform>();

    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(selectionRotatingLightContainers) || selectionRotatingLightContainers.Count == 0)
        {
            ValidateMsg = "Selection rotating lights list in selectionRotatingLightContainers descriptor is empty. Please fill";
            return false;
        }

        for (int i = 0; i < selectionRotatingLightContainers.Count; i++)
        {
            // Unity's overloaded == also counts destroyed transforms as null here.
            if (selectionRotatingLightContainers[i] == null)
            {
                ValidateMsg = "Selection rotating light container: " + i + " is null. Please check";
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("Rotating Light Containers Descriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}
