/*
 * When AGX initializes this component, moves the rigid body's centre of mass to the world position
 * of comPosition. The rigid body is initialized first so that its native object exists.
 */
using UnityEngine;
using AGXUnity;
using AGXUnity.Utils;
using agx;
using agxSDK;
using agxCollide;
using VehicleDynamics;

[RequireComponent(typeof(AGXUnity.RigidBody))]
public class CenterOfMassAGX : AGXUnity.ScriptComponent
{
    public GameObject comPosition;

	private AGXUnity.RigidBody rb;
	private agx.Frame frameCoM;

    protected override bool Initialize()
    {
		this.rb = this.GetComponent<AGXUnity.RigidBody>();
		this.rb.GetInitialized<AGXUnity.RigidBody>();

		this.frameCoM = this.rb.Native.getCmFrame();


		this.rb.Native.setCmPosition(comPosition.transform.position.ToHandedVec3());
		
		return base.Initialize();
    }
}
