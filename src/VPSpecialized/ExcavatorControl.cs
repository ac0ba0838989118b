/*
 * Moves an excavator's sideshift, swing, boom, stick and bucket joints from inspector inputs. Each
 * fixed step adds every input to a normalized position and maps that position linearly between the
 * configured limits. The result is written as the target of the matching VPVehicleJoint, and on
 * the first step after enabling it is also passed to the joint's reset method. LateUpdate then
 * copies each joint's pose onto a separate display transform. Any joint or transform left null is
 * skipped.
 */
using System;
using UnityEngine;



namespace VehiclePhysics.Specialized
{


public class ExcavatorControl : VehicleBehaviour
{
	//
	// Demo for an excavator attachment.
	//

	public VPVehicleJoint sideshiftJoint = null;
	public Transform sideshiftTransform = null;
	public VPVehicleJoint swingJoint = null;
	public Transform swingTransform = null;
	public VPVehicleJoint boomJoint = null;
	public Transform boomTransform = null;
	public VPVehicleJoint stickJoint = null;
	public Transform stickTransform = null;
	public VPVehicleJoint bucketJoint = null;
	public Transform bucketTransform = null;

	[Space(5)]
	public float minSideshiftDistance = -0.5f;
	public float maxSideshiftDistance = 0.5f;
	public bool swingLimit = false;
	public float minSwingAngle = -90.0f;
	public float maxSwingAngle = 90.0f;
	public float minBoomAngle = 0;
	public float maxBoomAngle = 100.0f;
	public float minStickAngle = 0.0f;
	public float maxStickAngle = 100.0f;
	public float minBucketAngle = 0.0f;
	public float maxBucketAngle = 150.0f;
	[Space(5)]
	public float sideshiftRate = 0.1f;
	public float swingRate = 0.1f;
	public float boomRate = 0.5f;
	public float stickRate = 0.5f;
	public float bucketRate = 0.5f;

	[Space(5)]
	[Range(0, 1)]
	public float startSideshiftPosition = 0.5f;
	[Range(0, 1)]
	public float startSwingPosition = 0.0f;
	[Range(0, 1)]
	public float startBoomPosition = 0.5f;
	[Range(0, 1)]
	public float startStickPosition = 0.5f;
	[Range(0, 1)]
	public float startBucketPosition = 0.5f;

	[Space(5)]
	[Range(-1, 1)]
	public float sideshiftInput = 0.0f;
	[Range(-1, 1)]
	public float swingInput = 0.0f;
	[Range(-1, 1)]
	public float boomInput = 0.0f;
	[Range(-1, 1)]
	public float stickInput = 0.0f;
	[Range(-1, 1)]
	public float bucketInput = 0.0f;

	[Space(5)]
	public bool showDebugLabels = false;


	/// <summary>
	/// Normalized positions from 0 to 1, except swing when swingLimit is off, which is left
	/// unbounded.
	/// </summary>
	private float m_sideshiftPosition = 0.0f;
	private float m_swingPosition = 0.0f;
	private float m_boomPosition = 0.0f;
	private float m_stickPosition = 0.0f;
	private float m_bucketPosition = 0.0f;
	private bool m_firstRun = false;

	public float sideshiftPosition { get { return m_sideshiftPosition; } }
	public float swingPosition { get { return m_swingPosition; } }
	public float boomPosition { get { return m_boomPosition; } }
	public float stickPosition { get { return m_stickPosition; } }
	public float bucketPosition { get { return m_bucketPosition; } }


	public override void OnEnableVehicle()
	{
		m_sideshiftPosition = startSideshiftPosition;
		m_swingPosition = startSwingPosition;
		m_boomPosition = startBoomPosition;
		m_stickPosition = startStickPosition;
		m_bucketPosition = startBucketPosition;
		// Makes the next fixed step pass its first targets to the joints' reset methods.
		m_firstRun = true;
	}


	public override void FixedUpdateVehicle()
	{
		// Example: with input 1, sideshiftRate 0.1 and a 0.02 s step, the position grows by 0.002
		// per step and crosses the full range in 10 s. The boom at rate 0.5 crosses it in 2 s.
		m_sideshiftPosition = Mathf.Clamp01(m_sideshiftPosition + sideshiftInput * sideshiftRate * Time.deltaTime);
		// Swing limit is optional since this excavator can go around in a full circle
		if (swingLimit)
			m_swingPosition = Mathf.Clamp01(m_swingPosition + swingInput * swingRate * Time.deltaTime);
		else
			m_swingPosition = (m_swingPosition + swingInput * swingRate * Time.deltaTime);

		m_boomPosition = Mathf.Clamp01(m_boomPosition + boomInput * boomRate * Time.deltaTime);
		m_stickPosition = Mathf.Clamp01(m_stickPosition + stickInput * stickRate * Time.deltaTime);
		m_bucketPosition = Mathf.Clamp01(m_bucketPosition + bucketInput * bucketRate * Time.deltaTime);

		// Sideshift

		if (sideshiftJoint != null)
		{
			// With the default limits of -0.5 and 0.5, position 0.5 gives a slide of 0. Only the x
			// of the target position changes, and y and z are kept.
			float sideshiftSlide = Mathf.Lerp(minSideshiftDistance, maxSideshiftDistance, m_sideshiftPosition);
			Vector3 pos = sideshiftJoint.targetPosition;
			pos.x = sideshiftSlide;
			sideshiftJoint.targetPosition = pos;

			if (m_firstRun)
				sideshiftJoint.ResetTargetPosition(pos);
		}

		// Main swing rotation above the treads
		// Notice how it determines the rotation correctly and needs the joint's referenceRotation.

		if (swingJoint != null)
		{
			// Limited swing maps 0..1 onto the angle limits, so the default start of 0 gives -90.
			// Unlimited swing treats one unit of position as a full turn, so 0.25 gives 90 and
			// 1.25 gives the same pose. The negated angle about the up axis is composed with the
			// joint's reference and original rotations.
			Quaternion targetRotation = Quaternion.AngleAxis(-(swingLimit ? Mathf.Lerp(minSwingAngle, maxSwingAngle, m_swingPosition) : 360.0f*m_swingPosition), Vector3.up) * swingJoint.referenceRotation * swingJoint.originalRotation;
			swingJoint.targetRotation = targetRotation;

			if (m_firstRun)
				swingJoint.ResetTargetRotation(targetRotation);
		}

		// Attachment joints

		UpdateAttachmentJoint(boomJoint, minBoomAngle, maxBoomAngle, m_boomPosition);
		UpdateAttachmentJoint(stickJoint, minStickAngle, maxStickAngle, m_stickPosition);
		UpdateAttachmentJoint(bucketJoint, minBucketAngle, maxBucketAngle, m_bucketPosition);

		// Cleared only after every joint has had its first target passed to reset.
		m_firstRun = false;
	}


	// Match body rotation as it's fixed in fixed updates only

	void LateUpdate()
	{
		if (sideshiftJoint != null && sideshiftTransform != null)
		{
			// Sideshift copies the world position, while the angular joints below copy only the
			// local rotation.
			sideshiftTransform.position = sideshiftJoint.transform.position;
		}

		// Angular joints
		UpdateAttachmentTransform(swingTransform, swingJoint);
		UpdateAttachmentTransform(boomTransform, boomJoint);
		UpdateAttachmentTransform(stickTransform, stickJoint);
		UpdateAttachmentTransform(bucketTransform, bucketJoint);
	}


	void UpdateAttachmentJoint(VPVehicleJoint joint, float minAngle, float maxAngle, float position)
	{
		if (joint != null)
		{
			// Example with the boom defaults of 0 to 100: position 0.5 gives -50 about the right
			// axis, composed with the joint's reference and original rotations.
			Quaternion targetRotation = Quaternion.AngleAxis(-Mathf.Lerp(minAngle, maxAngle, position), Vector3.right) * joint.referenceRotation * joint.originalRotation;
			joint.targetRotation = targetRotation;
			if (m_firstRun)
				joint.ResetTargetRotation(targetRotation);
		}
	}


	/// <summary>
	/// The position of the transform is left untouched; only its local rotation follows the joint.
	/// </summary>
	void UpdateAttachmentTransform(Transform trans, VPVehicleJoint joint)
	{
		if (joint != null && trans != null)
		{
			trans.localRotation = joint.transform.localRotation;
		}
	}
}

}
