/*
 * Camera behaviour data whose constructor only selects the parent behaviour.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class ParentTransformBehaviourData : AbstractCameraBehaviourData
	{
		public ParentTransformBehaviourData()
		{
			Behaviour = CAMERA_BEHAVIOUR.PARENT;
		}
	}
}
