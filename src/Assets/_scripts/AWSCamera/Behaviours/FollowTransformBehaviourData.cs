/*
 * Camera behaviour data whose constructor only selects the parent-follow behaviour.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class FollowTransformBehaviourData : AbstractCameraBehaviourData
	{
		public FollowTransformBehaviourData()
		{
			Behaviour = CAMERA_BEHAVIOUR.PARENT_FOLLOW;
		}
	}
}
