/*
 * Holds an excavator's swing, boom, arm and bucket axes together with its cylinders and bellcrank.
 * Validation checks the inner fields of the three cylinders and the bellcrank in order and stops
 * at the first with a null field. It then runs the base check on this component's own fields, and
 * inspector edits rerun it and log failures.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class ExcavatorDescriptor : MachineryDescriptor
{
    [NotNull] public Transform swingAxis;
    [NotNull] public Transform boomAxis;
    [NotNull] public Transform armAxis;
    [NotNull] public Transform bucketAxis;

    public Cylinder boomCylinder;
    public Cylinder armCylinder;
    public Cylinder bucketCylinder;
    public Bellcrank bellcrank;

    public override bool ValidateDescriptor()
    {
        object[] c = { boomCylinder, armCylinder, bucketCylinder, bellcrank };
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
