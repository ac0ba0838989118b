/*
 * Holds the green, yellow and red light objects. Validation fails if any of the three is missing
 * and otherwise runs the base null-field check; inspector edits rerun it and log an error on
 * failure.
 */
using UnityEngine;

public class LoadweightSystemDescriptor : BaseVehicleDescriptor
{
    public GameObject GreenLight;
    public GameObject YellowLight;
    public GameObject RedLight;
    
    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        string sMsg = string.Empty;
        if (ObjectUtil.IsNull(GreenLight) || ObjectUtil.IsNull(YellowLight) || ObjectUtil.IsNull(RedLight))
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
            Debug.LogError("LoadWeighSystemDescriptor field null or empty in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}
