/*
 * Makes the AGX rigid body on this object kinematic at Start. Every physics step, moveTo drives it
 * toward the Target's pose over one fixed time step, so the body follows the target.
 */
using AGXUnity;
using AGXUnity.Utils;
using UnityEngine;

using agx;
using agxSDK;
using agxCollide;

public class KinematicRBFollowAGX : MonoBehaviour
{
    public Transform Target;

    private AGXUnity.RigidBody _rigidBody;

    void Start()
    {
        this._rigidBody = this.GetComponent<AGXUnity.RigidBody>();
        this._rigidBody.MotionControl = agx.RigidBody.MotionControl.KINEMATICS;
    }

    private void FixedUpdate()
    {
        this._rigidBody.Native.moveTo(this.Target.position.ToHandedVec3(),
                                          this.Target.rotation.ToHandedQuat(),
                                          Time.fixedDeltaTime);
    }
}
