/*
 * Holds a wheel loader's steering, boom and bucket pivots, its cylinders and its bellcrank.
 * ValidateDescriptor scans its own fixed list (boom cylinder, bucket cylinder, bellcrank) and
 * stops at the first one with a null field. Only after that does it defer to MachineryDescriptor's
 * check, whose default list is empty. OnValidate logs failures in the editor.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class WheelLoaderDescriptor : MachineryDescriptor
{
    [NotNull] public Transform steeringAxis;
    [NotNull] public Transform boomAxis;
    [NotNull] public Transform bucketAxis;
    public Cylinder boomCylinder;
    public Cylinder bucketCylinder;
    public Bellcrank bellcrank;

    /// <summary>
    /// The steering flag and the two steering cylinders are not in the list that ValidateDescriptor
    /// checks.
    /// </summary>
    public bool hasSteeringCylinders;
    public Cylinder rightSteeringCylinder;
    public Cylinder leftSteeringCylinder;

    public override bool ValidateDescriptor()
    {
        var objectsToCheck = new object[] {
            boomCylinder,
            bucketCylinder,
            bellcrank
        };
        ValidateMsg = string.Empty;
        string partialValidationMsg = string.Empty;
       
        foreach (var o in objectsToCheck)
        {
            if (ValidationUtils.AreThereNullFields(o, out partialValidationMsg))
            {
                ValidateMsg += Title();
                ValidateMsg += partialValidationMsg;
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError("Wheel Loader Descriptor error in: " + gameObject.name + " .Please check.", gameObject);
        }
    }
}
