/// <summary>
/// Registers the moving parts of a bulldozer blade and ripper for networking by passing each part's
/// GameObject to NetGameObjectUtils.AddNetChild under this object. The object qualifies when it has
/// a MachineryBladeDescriptor, a RipperDescriptor, or both. Each descriptor that is present is
/// handled on its own and contributes eight parts. DefaultConfiguration destroys this component,
/// even on assets.
/// </summary>
public class BulldozerTransformSync : NetAuthorityBehaviour
{
	#region SerializedMembers
	// Serialized attributes go here
	#endregion

	#region NetSyncVars
	#endregion



	#region NetStart
	#endregion

	#region NetUpdate
	#endregion

	#region CommandMethods
	#endregion

	#region RpcMethods
	#endregion

	#region OtherMethods
	#endregion
	
	#region Addon

	protected override bool ShouldAddBehaviour()
	{
		// Either descriptor is enough. The || short-circuits, so the ripper is looked up only when
		// no blade descriptor is found.
		return ObjectUtil.IsNotNull(GetComponent<MachineryBladeDescriptor>()) || ObjectUtil.IsNotNull(GetComponent<RipperDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		var machineryBladeDesc = GetComponent<MachineryBladeDescriptor>();
		var ripperDescriptor = GetComponent<RipperDescriptor>();
		// Unity's overloaded != treats a missing or destroyed component as null, so a machine with
		// only a ripper skips this whole block. The angles and cylinders referenced inside must
		// all be assigned.
		if (machineryBladeDesc != null)
		{
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.liftAngle.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.liftCylinder.axis.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.liftCylinder.link.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.liftCylinder.piston.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.tiltAngle.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.tiltCylinder.axis.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.tiltCylinder.link.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, machineryBladeDesc.tiltCylinder.piston.gameObject, true);
		}

		if (ripperDescriptor != null)
		{
			// These are the same eight objects as for the blade, but here both angle pivots come
			// before the cylinder parts.
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.liftAngle.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.tiltAngle.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.liftCylinder.axis.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.liftCylinder.link.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.liftCylinder.piston.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.tiltCylinder.axis.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.tiltCylinder.link.gameObject, true);
			NetGameObjectUtils.AddNetChild(gameObject, ripperDescriptor.tiltCylinder.piston.gameObject, true);
		}
	}


	protected override void DefaultConfiguration()
	{
		DestroyImmediate(this, true);
	}
	#endregion
}
