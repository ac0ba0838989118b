/*
 * Base class for machinery descriptors. Subclasses list sub-objects in GetObjectsToCheck, and
 * ValidateDescriptor scans each one with ValidationUtils.AreThereNullFields. At the first hit it
 * stores the title plus that object's message and returns false; otherwise it defers to
 * BaseVehicleDescriptor. It also defines the serializable rig parts that subclasses reuse.
 */
using UnityEngine;

public abstract class MachineryDescriptor : BaseVehicleDescriptor
{   

    public override bool ValidateDescriptor()
    {
        var objectsToCheck = GetObjectsToCheck();
        // The message is cleared first because the failure path appends with +=, so text from an
        // earlier call would otherwise pile up.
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

    /// <summary>
    /// The default empty array skips the loop, leaving only the base check.
    /// </summary>
    protected virtual object[] GetObjectsToCheck()
    {
        return new object[0];
    }

    [System.Serializable]
    public class Cylinder
    {
        [NotNull] public Transform axis;
        [NotNull] public Transform piston;
        [NotNull] public Transform link;
    }

    [System.Serializable]
    public class Bellcrank
    {
        [NotNull] public Transform axis;
        [NotNull] public Transform front;
        [NotNull] public Transform bucketAxis;
        [NotNull] public Transform bucketLink;
        [NotNull] public float bellcrankLength;
        [NotNull] public float bellcrankBucketLength;
        [NotNull] public bool inverted;

    }



    [System.Serializable]
    public class Piston
    {
        public Transform t;
        public float length;
        public bool canShift = true;
    }

    [System.Serializable]
    public class TelescopicCylinder
    {
        public Transform axis;
        public Piston[] pistons;
        public Transform link;
    }
}
