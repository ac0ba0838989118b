using System;
using UnityEngine;



namespace VehiclePhysics.Specialized
{


public class DumperControl : VehicleBehaviour
{
	//
	// Demo for a controllable dumper body
	//

	public VPVehicleJoint dumpBodyJoint = null;
	public Transform dumpBodyTransform = null;

	[Space(5)]
	public float minAngle = 0.0f;
	public float maxAngle = -84.0f;
	[Space(5)]
	public float extendRate = 0.1f;
	public float contractRate = 0.1f;

	[Range(0, 1)]
	public float startPosition = 0.0f;

	[Space(5)]
	[Range(-1, 1)]
	public float input = 0.0f;


	private float m_position = 0.0f;
	private bool m_firstRun = false;
	private VPDieselElectricController2 m_controller2 = null;

	public float position { get { return m_position; } }


	public override void OnEnableVehicle()
	{
		m_position = startPosition;
		m_firstRun = true;

		m_controller2 = vehicle as VPDieselElectricController2;
	}


	/// <summary>
	/// With input 1, rate 0.1 and a 0.02 s delta, the position grows 0.002 per step, so a full
	/// travel takes 10 s.
	/// </summary>
	public override void FixedUpdateVehicle()
	{
		// Rate depends on the direction of the movement

		float rate = (input < 0) ? contractRate : extendRate;

		m_position = Mathf.Clamp01(m_position + input * rate * Time.deltaTime);

		if (dumpBodyJoint != null)
		{
			// Angle interpolated between the limits according to the position
			Quaternion targetRotation = Quaternion.AngleAxis(-Mathf.Lerp(minAngle, maxAngle, m_position), Vector3.right) * dumpBodyJoint.originalRotation;
			// The defaults 0 and -84 at position 0.5 give -42. It is applied negated, as 42
			// degrees about the X axis, on top of the original rotation.
			dumpBodyJoint.targetRotation = targetRotation;

			// The first step snaps the joint to the start target instead of sweeping from its
			// original pose.
			if (m_firstRun)
				dumpBodyJoint.ResetTargetRotation(targetRotation);

			if (m_controller2 != null)
				m_controller2.bodyMoving = (m_position > 0.01f);
		}

		m_firstRun = false;
	}

	// Match body rotation as it's fixed in fixed updates only

	void LateUpdate()
	{
		if (dumpBodyJoint != null && dumpBodyTransform != null)
		{
			dumpBodyTransform.localRotation = dumpBodyJoint.transform.localRotation;
		}
	}
}

}
