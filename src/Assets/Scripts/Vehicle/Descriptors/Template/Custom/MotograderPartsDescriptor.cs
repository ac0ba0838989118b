/*
 * Holds transform and cylinder references for a motor grader: wheels, front cabin, blade lift and
 * shift cylinders, circle rotation pivots, moldboard tip pivots and ripper parts. It does not
 * override GetObjectsToCheck, so MachineryDescriptor's null-field loop inspects no nested cylinder
 * for it.
 */
using UnityEngine;

public class MotograderPartsDescriptor : MachineryDescriptor
{
    [Header("Wheels")]
    [NotNull] public Transform FrontChassisWheels;
    [NotNull] public Transform FrontWheelL;
    [NotNull] public Transform FrontWheelR;
    [NotNull] public Transform BackWheelsStructureLeft;
    [NotNull] public Transform BackWheelsStructureRight;

    [Header("Front Cabin")]
    [NotNull] public Transform FrontCabin;

    [NotNull] public Transform BucketCenterCylinderBase;
    [NotNull] public Transform BucketCenterCylinderTop;

    /// <summary>
    /// Cylinder is MachineryDescriptor's nested axis, piston and link triple.
    /// </summary>
    [NotNull] public Cylinder LeftLiftCylinder;
    [NotNull] public Cylinder RightLiftCylinder;

    [NotNull] public Cylinder DrawbarShiftCylinder;

    [NotNull] public Transform CircleRotationBackPivot;
    [NotNull] public Transform CircleRotationFrontPivot;

    [NotNull] public Transform MoldboardTipRotationPivot;
    [NotNull] public Transform MoldboardTipPositionPivot;

    [Header("Ripper")]
    [NotNull] public Transform RipperLiftPivot;
    [NotNull] public Transform RipperTiltPivot;

    [NotNull] public Transform RipperBottomLiftPivot;
    [NotNull] public Transform RipperBottomLiftLink;
    [NotNull] public Cylinder RipperUpperCylinder;

}
