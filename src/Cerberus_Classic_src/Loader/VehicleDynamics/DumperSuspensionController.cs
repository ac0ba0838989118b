/*
 * Models suspension travel by shrinking the collision radius of four wheel cylinders in proportion
 * to a per-side modifier. Initialize must run first to record the rest radii.
 */
using UnityEngine;
using AGXUnity.Collide;

[RequireComponent(typeof(BucketManager))]
public class DumperSuspensionController: MonoBehaviour {

  [SerializeField] bool suspensionEnable = false;
  [SerializeField] float radiusDeltaFont = 0.3f;
  [SerializeField] float radiusDeltaBack = 0.2f;
  [SerializeField] Cylinder frontWheelLeft, frontWheelRight;
  [SerializeField] Cylinder backWheelLeft, backWhellRight;

  float frontWheelInitialRadius, backWheelInitialRadius;

  public void Initialize()
  {
    // Only the left wheels are sampled; the right wheels reuse these rest radii.
    frontWheelInitialRadius = frontWheelLeft.Radius;
    backWheelInitialRadius = backWheelLeft.Radius;

  }

  public void SetSuspensions(float leftSideMod, float rightSideMode)
  {
    if (suspensionEnable)
    {
      // Example: rest radius 0.8 and a modifier of 1 give 0.8 - 0.3 = 0.5; a modifier of 0
      // restores the rest radius.
      frontWheelLeft.Radius = frontWheelInitialRadius - (leftSideMod * radiusDeltaFont);
      frontWheelRight.Radius = frontWheelInitialRadius - (rightSideMode * radiusDeltaFont);

      backWheelLeft.Radius = backWheelInitialRadius - (leftSideMod * radiusDeltaBack);
      backWhellRight.Radius = backWheelInitialRadius - (rightSideMode * radiusDeltaBack);
    }
  }

  public float GetFrontWheelDiameter()
  {
    return frontWheelLeft.Radius * 2.0f;
  }

  public float GetRearWheelDiameter()
  {
    return backWheelLeft.Radius * 2.0f;
  }

}
