/*
 * Drives a spreader rig by writing inspector slider values into ConfigurableJoint targets on every
 * FixedUpdate. The arm, both rotors and the twist locks get rotations about their local X axis.
 * The arm extension gets a position on Z, and the two spreader halves get mirrored positions on X.
 * Each joint's drive then moves its piece toward the target.
 */
using System.Collections.Generic;
using TextureArrayInspector;
using UnityEngine;

public class SpreaderController : MonoBehaviour
{
    [Header("Pieces")]
    public ConfigurableJoint arm;
    public ConfigurableJoint armExt;
    public ConfigurableJoint rotorA;
    public ConfigurableJoint rotorB;
    public ConfigurableJoint spreaderRight;
    public ConfigurableJoint spreaderLeft;
    public List<ConfigurableJoint> twistLockList;

    [Header("Controllers")]
    [Range(0, 45)]
    public float armRotation;
    [Range(-1f, 1f)]
    public float armExtension;
    [Range(90, 0)]
    public float spreaderRotorA;
    /// <summary>
    /// Full turns are lost when the angle becomes a quaternion, so 360 and 1080 both give the same
    /// target as 0.
    /// </summary>
    [Range(0, 1080)]
    public float spreaderRotorB;
    [Range(-0.5f, 0.5f)]
    public float spreaderExtension;
    [Range(0, 90)]
    public float twistLock;

    void Start()
    {
       
    }

    private void FixedUpdate()
    {
        ArmRotation();
        ArmExtension();
        RotorA();
        RotorB();
        SpreaderExtension();
        TwistLock();
    }

    private void ArmRotation()
    {
        // The eulerAngles setter overwrites all components, so the zero-initialized quaternion has
        // no effect. For example, an armRotation of 30 gives a 30 degree target about X.
        Quaternion angularYZ = new Quaternion();
        angularYZ.eulerAngles = new Vector3(armRotation, 0, 0);

        arm.targetRotation = angularYZ;
    }

    private void ArmExtension()
    {
        armExt.targetPosition = new Vector3(0, 0, armExtension);
    }

    private void RotorA()
    {
        Quaternion angularYZ = new Quaternion();
        angularYZ.eulerAngles = new Vector3(spreaderRotorA, 0, 0);

        rotorA.targetRotation = angularYZ;
    }

    private void RotorB()
    {
        Quaternion angularYZ = new Quaternion();
        angularYZ.eulerAngles = new Vector3(spreaderRotorB, 0, 0);

        rotorB.targetRotation = angularYZ;
    }

    private void SpreaderExtension()
    {
        // The halves move in opposite directions: 0.3 puts the right half at +0.3 and the left at
        // -0.3.
        spreaderRight.targetPosition = new Vector3(spreaderExtension, 0, 0);
        spreaderLeft.targetPosition = new Vector3(-spreaderExtension, 0, 0);
    }

    private void TwistLock()
    {
        Quaternion angularYZ = new Quaternion();
        angularYZ.eulerAngles = new Vector3(twistLock, 0, 0);

        // Every twist lock gets the same target. An empty list leaves nothing to set.
        for (int i = 0; i < twistLockList.Count; i++)
        {
            twistLockList[i].targetRotation = angularYZ;
        }
    }
}
