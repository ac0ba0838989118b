using UnityEngine;
using AGXUnity;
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


		this.rb.Native.setCmPosition(new Vec3(comPosition.transform.position.x, comPosition.transform.position.y, comPosition.transform.position.z));
		
		return base.Initialize();
    }
}
