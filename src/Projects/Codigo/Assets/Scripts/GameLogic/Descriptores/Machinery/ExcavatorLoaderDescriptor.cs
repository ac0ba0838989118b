/*
 * Holds an excavator loader's axis transforms, including the front and rear bucket axes, and four
 * cylinders. Validation checks each cylinder's inner fields in order and returns at the first one
 * with a null field, keeping only that message. Otherwise the base check runs on this component's
 * own fields, and inspector edits rerun it and log an error.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ExcavatorLoaderDescriptor : MachineryDescriptor
{
    [NotNull] public Transform swingAxis;
    [NotNull] public Transform boomAxis;
    [NotNull] public Transform armAxis;
    [NotNull] public Transform frontBucketAxis;
    [NotNull] public Transform rearBucketAxis;

    public Cylinder boomToArmUpCylinder;
    public Cylinder boomToArmDownCylinder;
    public Cylinder boomToSwingCylinder;
    public Cylinder bucketToBoomCylinder;

    public override bool ValidateDescriptor()
    {
        // The order of this array decides which cylinder's message is reported when several are
        // incomplete.
        object[] c = {boomToArmUpCylinder, boomToArmDownCylinder, boomToSwingCylinder, bucketToBoomCylinder };
        ValidateMsg = string.Empty;
        string sMsg = string.Empty;
        foreach (var o in c)
        {
            if (ValidationUtils.AreThereNullFields(o, out sMsg))
            {
                ValidateMsg += Title();
                ValidateMsg += sMsg;
                return false;
            }
        }
        return base.ValidateDescriptor();
    }
    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("ExcavatorDescriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}
