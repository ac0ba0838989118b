/// <summary>
/// Registers the moving parts of a backhoe loader for networking. When this object carries a
/// BackhoeLoaderDescriptor, each transform the descriptor exposes is passed to
/// NetGameObjectUtils.AddNetChild under this object, always with the flag true: the rotating seat,
/// the axis, link and piston of five hydraulic cylinders, nine standalone axes, and four points on
/// each of three bellcranks. The overrides are the add-on hooks of NetAuthorityBehaviour:
/// ShouldAddBehaviour tests for the descriptor, AddBehaviourToGameObject does the registration, and
/// DefaultConfiguration destroys this component. The component holds no state of its own and sends
/// nothing.
/// </summary>
public class BackhoeLoaderTransformSync : NetAuthorityBehaviour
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
		// Only a BackhoeLoaderDescriptor on this same GameObject counts, because GetComponent does
		// not search children or parents.
		return ObjectUtil.IsNotNull(GetComponent<BackhoeLoaderDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		// There is no null check here, so the descriptor and every part it references must be
		// assigned. A missing one throws a NullReferenceException, and the parts after it are not
		// registered.
		var backhoeDescriptor = GetComponent<BackhoeLoaderDescriptor>();
		// All 37 parts use the same call pattern: this object comes first, then the part's
		// GameObject (not its Transform), then true.
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.RotatingSeat.gameObject, true);
		
		// Each hydraulic cylinder adds three objects: its axis, its link and its piston.
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBoomCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBoomCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBoomCylinder.piston.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBucketCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBucketCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.LoaderBucketCylinder.piston.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorBucketCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorBucketCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorBucketCylinder.piston.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorStickCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorStickCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorStickCylinder.piston.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorSwingCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorSwingCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject,backhoeDescriptor.ExcavatorSwingCylinder.piston.gameObject, true);
		
		// These are standalone pivot axes that belong to no cylinder or bellcrank.
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBoomAxis.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LeftStabilizerAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.RightStabilizerAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorSideshiftAxis.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBoomAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorSwingAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorStickAxis.gameObject, true);
		
		// Each bellcrank adds four objects: axis, bucketAxis, bucketLink and front.
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderShovelBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderShovelBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderShovelBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderShovelBellcrank.front.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBoomBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBoomBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBoomBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.LoaderBoomBellcrank.front.gameObject, true);
		
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, backhoeDescriptor.ExcavatorBellcrank.front.gameObject, true);
	}

	protected override void DefaultConfiguration()
	{
		// The true argument lets the destroy go through even when this component sits on an asset
		// such as a prefab, which plain DestroyImmediate refuses to touch. After this call the
		// component is gone from the object.
		DestroyImmediate(this, true);
	}

	#endregion
}
