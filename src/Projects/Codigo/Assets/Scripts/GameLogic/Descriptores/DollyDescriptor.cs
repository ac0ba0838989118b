/*
 * Holds the dolly transforms. Validation fails when the list is null or empty and otherwise runs
 * the base null-field check; every inspector edit reruns it and logs an error on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[DisallowMultipleComponent]
public class DollyDescriptor : BaseVehicleDescriptor
{
    public List<Transform> Dollies;


    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        string sMsg = string.Empty;
        if (ObjectUtil.IsNull(Dollies) || Dollies.Count < 1)
        {
            ValidateMsg += Title();
            ValidateMsg += sMsg;
            return false;
        }
        return base.ValidateDescriptor();
    }
    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("DollyDescriptor error in: " + Dollies + " .Please check.", gameObject);
        }
    }
}
