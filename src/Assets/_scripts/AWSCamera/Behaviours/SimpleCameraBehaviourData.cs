/*
 * Camera behaviour data that selects the clone-transform behaviour; the clone camera action reads
 * it.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public class SimpleCameraBehaviourData : AbstractCameraBehaviourData
	{
		public SimpleCameraBehaviourData()
		{
            Behaviour = CAMERA_BEHAVIOUR.CLONE_TRANSFORM;
		}
	}
}
