/*
 * Camera behaviour data whose constructor only selects the block-transform behaviour.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class BlockTransformBehaviourData : AbstractCameraBehaviourData
	{
		public BlockTransformBehaviourData()
		{
			Behaviour = CAMERA_BEHAVIOUR.BLOCK_TRANSFORM;
		}
	}
}
